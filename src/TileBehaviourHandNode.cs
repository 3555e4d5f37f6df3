using Assets.Scripts.GameStateScripts;
using UnityEngine;

/// <summary>
/// A tile that relays the robot's arm: once held, the arm goes on from it with a hand of its own.
/// </summary>
public class TileBehaviourHandNode : TileBehaviourAnimatedBase
{
    public RobotHandBehaviour RoboticHand { get; private set; }

    /// <summary>
    /// Set when its own hand extended, so that only then it returns.
    /// </summary>
    public bool ArmWasExtended { get; set; }

    /// <summary>
    /// The direction the arm left this node in, kept by the model.
    /// </summary>
    public Direction ExitDirection
    {
        get
        {
            return ConnectedTile.ExitDirection;
        }
    }

    public virtual float InternalHandReturningDelay
    {
        get
        {
            return 0f;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        RoboticHand = GetComponentInChildren<RobotHandBehaviour>();
    }

    /// <summary>
    /// Where its hand starts: the grab point of its exit side.
    /// </summary>
    public Vector3 UpdateArmAnchorPosition()
    {
        return GetGrabPosition(ExitDirection);
    }

    protected virtual void ArmReturned()
    {
        RoboticHand.HideHand();
        CallAnimationFinishedEvent();
    }
}
