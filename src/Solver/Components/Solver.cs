/*
 * Searches for winning move sequences depth first, with one State per depth, each holding the
 * moves found from its snapshot and a cursor over them. Every public search runs the same walk and
 * differs only on a win: record it and continue, keep it and tighten the depth limit, or stop. Any
 * move that leads back to a snapshot already on the current path is skipped.
 */
using System.Collections.Generic;
using Solver.Datatypes;
using Solver.Interfaces;

namespace Solver.Components
{
    public class Solver
    {
        public State[] States;
        private MovesFinder _movesFinder;
        private IPlayable _game;

        public Solver(IPlayable game)
        {
            _game = game;
            _movesFinder = new MovesFinder(_game);
        }

        /// <summary>
        /// numberOfSteps sizes the State array and counts the start, so a path has at most
        /// numberOfSteps - 1 moves. A value of 1 yields no solutions, and 0 throws on States[0].
        /// </summary>
        public Solution[] GetAllSolutions(int numberOfSteps)
        {
            List<Solution> solutions = new List<Solution>();
            States = new State[numberOfSteps];
            for (int i = 0; i < States.Length; i++)
            {
                States[i] = new State();
            }
            WorldSnapshot initialSnapshot = _game.GetSnapshot();
            States[0].SetState(initialSnapshot);
            States[0].SetMoves(_movesFinder.FindPossibleMoves(States[0].StateSnapshot));
            for (int i = 1; i > 0;)
            {
                // The parent is exhausted or the depth is at its limit, so return to the parent,
                // whose cursor picks its next move on the following pass. The search ends when i
                // falls to 0.
                if (i > numberOfSteps - 1 || !States[i - 1].NextMoveIsAvailable)
                {
                    i--;
                    continue;
                }
                // Pulls the parent's next untried move, which advances the parent's cursor, and
                // takes that move's snapshot.
                States[i].SetState(States[i - 1]);
                if (IsInLoop(States, i))
                {
                    // The same depth is retried, so the parent's next sibling is taken.
                    continue;
                }
                if (States[i].CurrentMove.IsWinning)
                {
                    List<SolutionState> states = new List<SolutionState>();
                    for (int j = 0; j <= i; j++)
                    {
                        states.Add(States[j].GetSolutionState());
                    }
                    solutions.Add(new Solution(states));
                    // i is unchanged, so the next pass tries the parent's next move at this depth;
                    // nothing is searched past a win.
                    continue;
                }
                States[i].SetMoves(_movesFinder.FindPossibleMoves(States[i].StateSnapshot));
                i++;
            }
            return solutions.ToArray();
        }

        public Solution GetShortestSolution(int numberOfSteps)
        {
            int stepsLimit = numberOfSteps;
            Solution solution = null;
            States = new State[numberOfSteps];
            for (int i = 0; i < States.Length; i++)
            {
                States[i] = new State();
            }
            WorldSnapshot initialSnapshot = _game.GetSnapshot();
            States[0].SetState(initialSnapshot);
            States[0].SetMoves(_movesFinder.FindPossibleMoves(States[0].StateSnapshot));
            for (int i = 1; i > 0;)
            {
                if (i > stepsLimit - 1 || !States[i - 1].NextMoveIsAvailable)
                {
                    i--;
                    continue;
                }
                States[i].SetState(States[i - 1]);
                if (IsInLoop(States, i))
                {
                    continue;
                }
                if (States[i].CurrentMove.IsWinning)
                {
                    List<SolutionState> states = new List<SolutionState>();
                    for (int j = 0; j <= i; j++)
                    {
                        states.Add(States[j].GetSolutionState());
                    }
                    solution = new Solution(states);
                    // Later paths must be strictly shorter. For example, with numberOfSteps 10 and
                    // a first win at depth 6, the limit becomes 6 and only depths up to 5 are
                    // explored, so a win at depth 4 would replace it.
                    stepsLimit = i;
                    i--;
                    continue;
                }
                States[i].SetMoves(_movesFinder.FindPossibleMoves(States[i].StateSnapshot));
                i++;
            }
            // Null when no win fits within the limit.
            return solution;
        }

        /// <summary>
        /// Returns the first win in search order, which need not be the shortest; moves from each
        /// state are tried shortest action sequence first.
        /// </summary>
        public Solution GetFirstSolution(int numberOfSteps)
        {
            Solution solution = null;
            States = new State[numberOfSteps];
            for (int i = 0; i < States.Length; i++)
            {
                States[i] = new State();
            }
            WorldSnapshot initialSnapshot = _game.GetSnapshot();
            States[0].SetState(initialSnapshot);
            States[0].SetMoves(_movesFinder.FindPossibleMoves(States[0].StateSnapshot));
            for (int i = 1; i > 0;)
            {
                if (i > numberOfSteps - 1 || !States[i - 1].NextMoveIsAvailable)
                {
                    i--;
                    continue;
                }
                States[i].SetState(States[i - 1]);
                if (IsInLoop(States, i))
                {
                    continue;
                }
                if (States[i].CurrentMove.IsWinning)
                {
                    List<SolutionState> states = new List<SolutionState>();
                    for (int j = 0; j <= i; j++)
                    {
                        states.Add(States[j].GetSolutionState());
                    }
                    solution = new Solution(states);
                    break;
                }
                States[i].SetMoves(_movesFinder.FindPossibleMoves(States[i].StateSnapshot));
                i++;
            }
            return solution;
        }

        /// <summary>
        /// Compares the state at the given depth with every shallower state on the current path
        /// using WorldSnapshot.Compare.
        /// </summary>
        private bool IsInLoop(State[] states, int comparedStateIndex)
        {
            for (int i = comparedStateIndex - 1; i >= 0; i--)
            {
                if (states[comparedStateIndex].StateSnapshot.Compare(states[i].StateSnapshot))
                {
                    return true;
                }
            }
            return false;
        }

    }
}
