namespace Assets.Scripts.GameState
{
    /// <summary>
    /// A dynamic tile's cell and the feature it used in the last action.
    /// </summary>
    public class TileStateSnapshot
    {
        public readonly Tile MovedTile;
        public readonly int X;
        public readonly int Y;
        public readonly SpecialFeatureType PreviousSpecialFeatureUsed;

        public TileStateSnapshot(Tile movedTile, int x, int y, SpecialFeatureType previousSpecialFeatureUsed)
        {
            MovedTile = movedTile;
            X = x;
            Y = y;
            PreviousSpecialFeatureUsed = previousSpecialFeatureUsed;
        }
    }
}
