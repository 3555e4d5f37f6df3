/*
 * Enumerations shared by the game's scripts: user actions, tile and hand animation kinds, robot
 * animator states, and action sounds.
 */
namespace Assets.Scripts.Enumerators
{
    public enum TilesetType
    {
        Default
    }

    public enum UserActionType
    {
        Restart,
        UndoMove,
        SkipLevel,
        AnyHint,
        SmallHint,
        MediumHint,
        FullHint,
        LevelCompleted,
        LevelSelected
    }

    public enum TileActionAnimationType
    {
        ArmExtend,
        ArmReturn,
        Grabbed,
        LetGo,
        Move
    }

    /// <summary>
    /// Names match the robot animator's triggers; Idle rebinds the animator instead.
    /// </summary>
    public enum RobotAnimState
    {
        Idle,
        ArmExtending,
        HoldingSomething,
        PullingTo,
        Pulling,
        HandReturned,
        HitBySomething,
        GameFinished
    }

    public enum HandAnimState
    {
        Idle,
        GrabbedTankIdle
    }

    public enum ActionSoundType
    {
        /// <summary>
        /// GameplayScene names each action sound's clip after its member via ToString, so these
        /// member names appear in the printed sound list.
        /// </summary>
        RobotJumpIn,
        EndGameParticles
    }
}
