/*
 * Represents one depth of the solver's search: the snapshot reached, the move that reached it, and
 * a cursor over the moves found from there. SetMoves must run before the cursor is read, because
 * the move array starts null.
 */
namespace Solver.Datatypes
{
    public class State
    {
        private int _currentPossibleMovesIndex;
        private Move[] _possibleMoves;

        public State()
        {
            
        }

        public WorldSnapshot StateSnapshot { get; private set; }

        public Move CurrentMove { get; private set; }

        public bool NextMoveIsAvailable => _currentPossibleMovesIndex < _possibleMoves.Length;

        public void SetState(WorldSnapshot snapshot)
        {
            StateSnapshot = snapshot;
        }

        /// <summary>
        /// Advances the given state's cursor as a side effect; if that state has no moves left,
        /// both fields become null.
        /// </summary>
        public void SetState(State state)
        {
            if (state.NextMoveIsAvailable)
            {
                CurrentMove = state.GetNextMove();
                StateSnapshot = CurrentMove.MoveSnapshot;
            }
            else
            {
                StateSnapshot = null;
                CurrentMove = null;
            }
        }

        public void SetMoves(Move[] moves)
        {
            _currentPossibleMovesIndex = 0;
            _possibleMoves = moves;
        }

        /// <summary>
        /// Returns null once every move has been handed out.
        /// </summary>
        public Move GetNextMove()
        {
            Move result = null;
            if (_currentPossibleMovesIndex < _possibleMoves.Length)
            {
                result = _possibleMoves[_currentPossibleMovesIndex];
                _currentPossibleMovesIndex++;
            }
            return result;
        }

        public SolutionState GetSolutionState()
        {
            return new SolutionState(StateSnapshot, CurrentMove);
        }

    }
}
