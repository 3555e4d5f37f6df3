/*
 * Carries the outcome type of one solver action and, when given, its MoveResult; otherwise the
 * MoveResult is null.
 */
using Solver.Enumerations;

namespace Solver.Datatypes
{
    public class ActionResult
    {
        public ActionResultType ActionResultType;
        public MoveResult MoveResult;


        public ActionResult(ActionResultType actionResultType, MoveResult moveResult = null)
        {
            ActionResultType = actionResultType;
            MoveResult = moveResult;
        }
    }
}
