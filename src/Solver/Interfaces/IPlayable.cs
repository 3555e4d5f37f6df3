using Assets.Scripts.GameStateScripts;
using Solver.Datatypes;

namespace Solver.Interfaces
{
    /// <summary>
    /// A game the solver can search: its state is saved and restored through snapshots, and it
    /// plays one direction at a time.
    /// </summary>
    public interface IPlayable
    {
        WorldSnapshot GetSnapshot();
        void SetGameState(WorldSnapshot snapshot);
        ActionResult DoSolverAction(Direction direction);
    }
}
