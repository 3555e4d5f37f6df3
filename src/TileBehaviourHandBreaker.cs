/*
 * Node tile with one door object per side; a door is open while its GameObject is inactive. All
 * doors are opened on wake, let-go, arm return and reset. After a post-grab on an activated tile,
 * only the grabbed and exit sides stay open; an inactive tile leaves them all open. Arm extension
 * and grab raise AnimationFinished before delegating to the base class. Arm return animates the
 * hand to the exit side only if the arm was extended. Movement skips the base robot animation
 * switch, grab positions fall back to fixed offsets, and the hand is always hidden.
 */
using Assets.Scripts.DataStructure;
using Assets.Scripts.Enumerators;
using Assets.Scripts.GameStateScripts;
using UnityEngine;

public class TileBehaviourHandBreaker : TileBehaviourHandNode
{
    [SerializeField]
    private GameObject _doorsUp;
    [SerializeField]
    private GameObject _doorsRight;
    [SerializeField]
    private GameObject _doorsDown;
    [SerializeField]
    private GameObject _doorsLeft;

    /// <summary>
    /// Built in up, right, down, left order; SetDoorOpenState indexes it by
    /// Direction.DirectionIndex, so that index must follow the same order.
    /// </summary>
    private GameObject[] _holeDoors;

    public override float InternalHandReturningDelay
    {
        get
        {
            float animationSpeed = AnimationsManager.Instance.RobotHandMoveAnimationSpeed;
            float handReturningWaitTime = 0.8f;
            // Scales a fixed 0.8 wait by hand speed; for example, speed 2 gives a 0.4 s delay.
            return handReturningWaitTime / animationSpeed;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Built after base.Awake from the four serialized door fields.
        _holeDoors = new GameObject[] { _doorsUp, _doorsRight, _doorsDown, _doorsLeft};

        OpenAllDoors();
    }

    protected override Coroutine OnArmExtend()
    {
        CallAnimationFinishedEvent();

        return base.OnArmExtend();
    }

    protected override Coroutine OnArmReturn()
    {
        // Returns without animating when the arm never extended. The flag is cleared before
        // animating, so a second call also returns null.
        if (!this.ArmWasExtended)
        {
            return null;
        }

        this.ArmWasExtended = false;

        // The hand returns to the grab point on the exit side, not the grabbed side.
        return RoboticHand.HandMovementCoroutine(TileActionAnimationType.ArmReturn, this, this.ArmReturned, GetGrabPosition(this.ExitDirection));
    }

    protected override Coroutine OnGrab()
    {
        CallAnimationFinishedEvent();
        return base.OnGrab();
    }

    protected override void OnTilePostGrabbed(TileBehaviourBase tileBehaviour, Direction direction)
    {
        base.OnTilePostGrabbed(tileBehaviour, direction);

        CloseUnusedDoors(this.GrabbedDirection, this.ExitDirection);
    }

    protected override Coroutine OnLetGo()
    {
        this.OpenAllDoors();

        CallAnimationFinishedEvent();
        return base.OnLetGo();
    }

    protected override Coroutine OnMove()
    {
        // Same movement as the base class, but without switching the robot animation state.
        return StartCoroutine(MovementAnimationCoroutine(CurrentPosition, TargetPosition, this.transform, AnimationsManager.Instance.TilesMoveAnimationSpeed, MovingLoopAudioClip));
    }

    protected override void ArmReturned()
    {
        this.OpenAllDoors();

        base.ArmReturned();
    }

    private void OpenAllDoors()
    {
        for (var i = 0; i < this._holeDoors.Length; i++)
        {
            // Deactivating a door object opens that side.
            this._holeDoors[i].SetActive(false);
        }
    }

    private void CloseAllDoors()
    {
        for (var i = 0; i < this._holeDoors.Length; i++)
        {
            this._holeDoors[i].SetActive(true);
        }
    }

    private void CloseUnusedDoors(Direction grabbedDirection, Direction exitDirection)
    {
        // An inactive tile keeps every side open.
        if (!this.ConnectedTile.IsActivated)
        {
            this.OpenAllDoors();

            return;
        }

        this.CloseAllDoors();

        this.SetDoorOpenState(grabbedDirection, true);
        this.SetDoorOpenState(exitDirection, true);
    }

    private void SetDoorOpenState(Direction direction, bool open)
    {
        // An open door means an inactive GameObject, hence the negation.
        this._holeDoors[direction.DirectionIndex].SetActive(!open);
    }

    protected override Vector3 GetGrabPosition(Direction grabDirection)
    {
        Vector3 position = base.GetGrabPosition(grabDirection);

        // A side with its own grab transform uses it; otherwise the base returns the tile's
        // position and the fixed offsets below apply.
        if (CurrentPosition != position)
        {
            return position;
        }

        var tilePosition = (Vector3)CurrentPosition;

        // Example: a tile at (4,2) grabbed from the right gives (4.27, 2.11).
        if (grabDirection == Direction.Right)
        {
            tilePosition.x += 0.27f;
            tilePosition.y += 0.11f;
        }
        else if (grabDirection == Direction.Left)
        {
            tilePosition.x += -0.27f;
            tilePosition.y += 0.11f;
        }
        else if (grabDirection == Direction.Up)
        {
            tilePosition.y += 0.31f;
        }
        else if (grabDirection == Direction.Down)
        {
            tilePosition.y += -0.085f;
        }

        return tilePosition;
    }

    protected override bool GetGrabDirectionHideHand(Direction grabDirection)
    {
        // The hand is hidden for every side, ignoring the inspector flags.
        return true;
    }

    protected override void OnTileReset()
    {
        // Doors are opened before the base reset stops any move and snaps the tile to its
        // coordinates.
        OpenAllDoors();
        base.OnTileReset();
    }
}
