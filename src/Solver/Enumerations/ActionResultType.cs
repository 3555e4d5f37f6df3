/*
 * The outcome of one move; Program treats WinningMove as a completed level.
 */
namespace Solver.Enumerations
{
    public enum ActionResultType
    {
        NoAction,
        Grab,
        Move,
        WinningMove
    }
}
