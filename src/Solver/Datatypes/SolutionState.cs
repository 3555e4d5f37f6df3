/*
 * Read-only record of one solution step: the snapshot reached and the move that led there.
 */
namespace Solver.Datatypes
{
    public class SolutionState
    {
        public readonly WorldSnapshot StateSnapshot;
        public readonly Move CurrentMove;

        public SolutionState(WorldSnapshot stateSnapshot, Move currentMove)
        {
            StateSnapshot = stateSnapshot;
            CurrentMove = currentMove;
        }
    }
}
