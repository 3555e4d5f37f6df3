/*
 * Wraps the chain of solution states from the start to the winning position and derives views over
 * it: the full direction list, hint step indices, the snapshot chain and per-tile statistics
 * gathered once at construction. As the solver builds the list, index 0 is the start and carries
 * no move, so loops over moves begin at 1.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.GameState;
using Assets.Scripts.GameStateScripts;
using Solver.Datatypes;
using Assets.Scripts.Solver.Datatypes;

namespace Solver.Datatypes
{
    public class Solution
    {
        public readonly List<SolutionState> States;
        public readonly Dictionary<Tile, TileStatistics> Statistics;

        public Solution(List<SolutionState> solutionStates)
        {
            States = solutionStates;
            Statistics = new Dictionary<Tile, TileStatistics>();
            SaveTileStatistics();
        }

        public Direction[] GetActionSequence()
        {
            List<Direction> result = new List<Direction>();
            for (int i = 1; i < States.Count; i++)
            {
                result.AddRange(States[i].CurrentMove.ActionSequence);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Positions along the path as a fraction of the move count. With 10 states (9 moves), 9 ×
        /// 0.33 = 2.97 rounds to 3 and 9 × 0.66 = 5.94 rounds to 6, giving [3, 6].
        /// </summary>
        public int[] GetHintSteps(float firstPartPercentage = 0.33f, float secondPartPercentage = 0.66f)
        {
            int[] result = new int[2];
            result[0] = Mathf.RoundToInt((States.Count - 1) * firstPartPercentage);
            result[1] = Mathf.RoundToInt((States.Count - 1) * secondPartPercentage);
            return result;
        }

        public WorldSnapshot[] GetSnapshotSequence()
        {
            List<WorldSnapshot> states = new List<WorldSnapshot>();
            for (int i = 0; i < States.Count; i++)
            {
                states.Add(States[i].StateSnapshot);
            }
            return states.ToArray();
        }

        /// <summary>
        /// Every dynamic tile snapshot of every move is aggregated into the entry for its tile,
        /// which is created the first time that tile is seen.
        /// </summary>
        private void SaveTileStatistics()
        {
            for (int i = 1; i < States.Count; i++)
            {
                for (int j = 0; j < States[i].CurrentMove.MoveSnapshot.DynamicTilesSnapshots.Length; j++)
                {
                    TileStateSnapshot movedTileSnapshot = States[i].CurrentMove.MoveSnapshot.DynamicTilesSnapshots[j];
                    if (!Statistics.ContainsKey(movedTileSnapshot.MovedTile))
                    {
                        Statistics[movedTileSnapshot.MovedTile] = new TileStatistics();
                    }
                    Statistics[movedTileSnapshot.MovedTile].Aggregate(movedTileSnapshot);
                }
            }
        }
    }
}
