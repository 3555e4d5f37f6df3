using System.Collections.Generic;
using Assets.Scripts.GameState;

/// <summary>
/// The dynamic tiles of a World at one moment, in the World's tile order.
/// </summary>
public class WorldSnapshot
{
    public readonly TileStateSnapshot[] DynamicTilesSnapshots;

    public WorldSnapshot(TileStateSnapshot[] dynamicTilesSnapshots)
    {
        DynamicTilesSnapshots = dynamicTilesSnapshots;
    }

    /// <summary>
    /// True when every dynamic tile stands on the same cell in both snapshots.
    /// </summary>
    public bool Compare(WorldSnapshot other)
    {
        for (int i = 0; i < DynamicTilesSnapshots.Length; i++)
        {
            TileStateSnapshot mine = DynamicTilesSnapshots[i];
            TileStateSnapshot theirs = other.DynamicTilesSnapshots[i];
            if (mine.MovedTile != theirs.MovedTile || mine.X != theirs.X || mine.Y != theirs.Y)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Each tile that used a feature, with that feature.
    /// </summary>
    public Dictionary<Tile, SpecialFeatureType> GenerateSpecialFeatureTypesMap()
    {
        Dictionary<Tile, SpecialFeatureType> result = new Dictionary<Tile, SpecialFeatureType>();
        for (int i = 0; i < DynamicTilesSnapshots.Length; i++)
        {
            if (DynamicTilesSnapshots[i].PreviousSpecialFeatureUsed != SpecialFeatureType.None)
            {
                result[DynamicTilesSnapshots[i].MovedTile] = DynamicTilesSnapshots[i].PreviousSpecialFeatureUsed;
            }
        }
        return result;
    }
}
