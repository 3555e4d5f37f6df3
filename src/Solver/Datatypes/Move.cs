/*
 * Describes one solver move: the snapshot it ends in, the map of tiles to used special features,
 * the direction sequence that produced it and whether it wins. The constructors take these values
 * directly or from a MoveResult.
 */
using System.Collections.Generic;
using Solver.Datatypes;
using Assets.Scripts.GameStateScripts;

namespace Solver.Datatypes
{
    public class Move
    {
        public WorldSnapshot MoveSnapshot;
        public Dictionary<Tile, SpecialFeatureType> UsedFeaturesTileMap;
        public Direction[] ActionSequence;
        public bool IsWinning;

        public Move(WorldSnapshot moveSnapshot, Direction[] actionSequence, bool isWinning = false,
            Dictionary<Tile, SpecialFeatureType> usedFeaturesTileMap = null)
        {
            MoveSnapshot = moveSnapshot;
            UsedFeaturesTileMap = usedFeaturesTileMap;
            ActionSequence = actionSequence;
            IsWinning = isWinning;
        }

        /// <summary>
        /// Copies the references from the MoveResult, so both objects share the same snapshot and
        /// map.
        /// </summary>
        public Move(MoveResult moveResult, Direction[] actionSequence, bool isWinning = false)
        {
            MoveSnapshot = moveResult.MoveSnapshot;
            UsedFeaturesTileMap = moveResult.UsedFeaturesTileMap;
            ActionSequence = actionSequence;
            IsWinning = isWinning;
        }
    }
}
