/*
 * Pairs a snapshot with the tile-to-feature map that GenerateSpecialFeatureTypesMap builds from it
 * once, at construction.
 */
using System.Collections.Generic;

namespace Solver.Datatypes
{
    public class MoveResult
    {
        public WorldSnapshot MoveSnapshot;
        public Dictionary<Tile, SpecialFeatureType> UsedFeaturesTileMap;

        public MoveResult(WorldSnapshot snapshot)
        {
            MoveSnapshot = snapshot;
            UsedFeaturesTileMap = snapshot.GenerateSpecialFeatureTypesMap();
        }
    }
}
