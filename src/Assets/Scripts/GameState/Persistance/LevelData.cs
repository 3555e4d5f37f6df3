namespace Assets.Scripts.GameState.Persistance
{
    /// <summary>
    /// The player's progress on one level.
    /// </summary>
    public class LevelData
    {
        public bool Completed;
        public bool Skipped;
        public int HintsUsed;
    }
}
