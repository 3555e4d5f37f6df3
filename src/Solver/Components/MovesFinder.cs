/*
 * Lists the moves reachable from a world snapshot by trying direction sequences on an IPlayable
 * game, depth first like an odometer. For each candidate the game is reset to the snapshot and the
 * whole prefix is replayed. The last action's result decides whether to record a move, extend the
 * sequence or try the next direction. Results are sorted shortest first, and moves ending in the
 * same snapshot are collapsed.
 */
using System.Collections.Generic;
using Assets.Scripts.Extensions;
using Assets.Scripts.GameStateScripts;
using Solver.Datatypes;
using Solver.Interfaces;
using UnityEngine;

namespace Solver.Components
{
    public class MovesFinder
    {
        public int ActionsLimit;
        /// <summary>
        /// Overwritten by each FindPossibleMoves call, as is Snapshot, so one instance must not run
        /// two searches at once.
        /// </summary>
        public List<Move> Moves;
        public WorldSnapshot Snapshot;
        private IPlayable _game;

        public MovesFinder(IPlayable game, int actionsLimit = 100)
        {
            _game = game;
            ActionsLimit = actionsLimit;
        }

        public Move[] FindPossibleMoves(WorldSnapshot snapshot)
        {
            // Allows at most 1001 replays: the counter rises only after a replay, and the search
            // stops once it passes 1000, keeping the moves found so far.
            int defenseLimit = 0;
            int defenseMax = 1000;
            Snapshot = snapshot;
            Moves = new List<Move>();
            // Entry k indexes Direction.All for step k; a step is reset to 0 when the search
            // backtracks out of it.
            int[] actionCodeSeries = new int[ActionsLimit];
            ActionResult actionResult = null;
            for (int currentStep = 0; currentStep >= 0;)
            {
                // A Grab on the last allowed step overshoots the limit, so back up and advance the
                // previous choice.
                if (currentStep >= ActionsLimit)
                {
                    currentStep--;
                    if (currentStep >= 0)
                    {
                        actionCodeSeries[currentStep]++;
                    }
                    continue;
                }
                if (actionCodeSeries[currentStep] >= Direction.All.Length)
                {
                    actionCodeSeries[currentStep] = 0;
                    currentStep--;
                    if (currentStep >= 0)
                    {
                        actionCodeSeries[currentStep]++;
                    }
                    continue;
                }
                
                _game.SetGameState(snapshot);
                for (int i = 0; i <= currentStep; i++)
                {
                    actionResult = _game.DoSolverAction(Direction.All[actionCodeSeries[i]]);
                }
                switch (actionResult.ActionResultType)
                {
                    case Enumerations.ActionResultType.NoAction:
                        actionCodeSeries[currentStep]++;
                        break;
                    // A Grab extends the sequence, e.g. index series [2] becomes [2, 0].
                    case Enumerations.ActionResultType.Grab:
                        currentStep++;
                        break;
                    case Enumerations.ActionResultType.Move:
                        Moves.Add(new Move(actionResult.MoveResult, Direction.All.GetArrayByIndexes(actionCodeSeries.GetRange(0, currentStep + 1)), false));
                        actionCodeSeries[currentStep]++;
                        break;
                    case Enumerations.ActionResultType.WinningMove:
                        Moves.Add(new Move(actionResult.MoveResult, Direction.All.GetArrayByIndexes(actionCodeSeries.GetRange(0, currentStep + 1)), true));
                        actionCodeSeries[currentStep]++;
                        break;
                }
                defenseLimit++;
                if (defenseLimit > defenseMax)
                {
                    Debug.Log("MoveFinder gots defense limit.");
                    break;
                }
            }
            // List.Sort is not stable, so moves of equal length may come out in any order.
            Moves.Sort((Move a, Move b) =>
            {
                return a.ActionSequence.Length - b.ActionSequence.Length;
            });

            RemoveDuplicateMoves(Moves);
            return Moves.ToArray();
        }

        /// <summary>
        /// Of two moves with Compare-equal snapshots, the one with fewer direction changes ends up
        /// at the earlier index and the later one is removed. j steps back because the removal
        /// shifts the next move into slot j.
        /// </summary>
        private void RemoveDuplicateMoves(List<Move> moves)
        {
            for (int i = 0; i < moves.Count; i++)
            {
                for (int j = i + 1; j < moves.Count; j++)
                {
                    if (moves[i].MoveSnapshot.Compare(moves[j].MoveSnapshot))
                    {
                        if (GetDirectionChangesNumber(moves[i].ActionSequence) >
                            GetDirectionChangesNumber(moves[j].ActionSequence))
                        {
                            moves.Swap(i, j);
                        }
                        moves.Remove(moves[j]);
                        j--;
                    }
                }
            }
        }

        /// <summary>
        /// Counts adjacent entries that are different objects, e.g. A, A, B, A gives 2.
        /// </summary>
        private int GetDirectionChangesNumber(Direction[] actionSequence)
        {
            int result = 0;
            for (int i = 0; i < actionSequence.Length - 1; i++)
            {
                if (!ReferenceEquals(actionSequence[i], actionSequence[i + 1]))
                {
                    result++;
                }
            }
            return result;
        }

    }
}
