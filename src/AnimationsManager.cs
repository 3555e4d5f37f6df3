/*
 * Gives the scene's hand and tile animation speeds, scaled by the settings on every read, and
 * switches the robot's animator state through its view.
 */
using Assets.Scripts.Enumerators;
using Assets.Scripts.Options_Scripts;
using UnityEngine;

/// <summary>
/// The scene's animation speeds, scaled by the settings, and the robot's animation state.
/// </summary>
public class AnimationsManager : SingletonPerSceneMonoBehaviour<AnimationsManager>
{
    [SerializeField]
    private float _robotHandMoveAnimationSpeed;

    [SerializeField]
    private float _tilesMoveAnimationSpeed;

    public float RobotHandMoveAnimationSpeed
    {
        get
        {
            // The stored value is never changed. A setting change takes effect on the next read: 6
            // for tiles at a multiplier of 0.5 reads as 3.
            return _robotHandMoveAnimationSpeed * GameSettings.AnimationSpeedMultiplier;
        }
    }

    public float TilesMoveAnimationSpeed
    {
        get
        {
            return _tilesMoveAnimationSpeed * GameSettings.AnimationSpeedMultiplier;
        }
    }

    public void SwitchRobotAnimationState(RobotAnimState state)
    {
        // The robot's view is looked up on each call, so a world must already be shown and its
        // player's view must be a RobotBehaviour.
        var robot = (RobotBehaviour)GameData.GetTileBehaviour(WorldPresentationManager.Instance.World.Player);
        robot.SwitchAnimatorState(state);
    }
}
