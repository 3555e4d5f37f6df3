/*
 * Prices each UserActionType in charges from global GameData state. Restart and undo become free
 * once the profile disables ads. Skipping is charged only for a level that is neither skipped nor
 * completed. Each hint tier is charged only while the current level has used fewer hints than that
 * tier's number. With no current level, skip and tier hints cost 0, as does any action the switch
 * does not name.
 */
using Assets.Scripts.Enumerators;
using Assets.Scripts.GameState.Persistance;

namespace Assets.Scripts.Settings
{
    public class UserActionCostParameters
    {
        public const int LowChargesIndicatorBottomLimit = 1;
        public const int LowChargesIndicatorTopLimit = 3;

        private const int Restart = 1;
        private const int UndoMove = 1;
        private const int SkipLevel = 5;
        private const int HintCost = 5;
        private const int LevelCompleted = 1;
        private const int LevelSelected = 1;

        /// <summary>
        /// The result is never negative; 0 means the action is free in the current state.
        /// </summary>
        public static int GetCostOfAction(UserActionType action)
        {
            int result = 0;

            switch (action)
            {
                case UserActionType.Restart:
                    if (!GameData.ProfileData.AdsDisabled)
                    {
                        result = Restart;
                    }
                    break;
                case UserActionType.UndoMove:
                    if (!GameData.ProfileData.AdsDisabled)
                    {
                        result = UndoMove;
                    }
                    break;
                case UserActionType.SkipLevel:
                    result = GetSkipCost();
                    break;
                // AnyHint is charged the flat hint price without looking at how many hints the
                // level has used.
                case UserActionType.AnyHint:
                    result = HintCost;
                    break;
                case UserActionType.SmallHint:
                    result = GetHintCost(UserActionType.SmallHint);
                    break;
                case UserActionType.MediumHint:
                    result = GetHintCost(UserActionType.MediumHint);
                    break;
                case UserActionType.FullHint:
                    result = GetHintCost(UserActionType.FullHint);
                    break;
                case UserActionType.LevelCompleted:
                    result = LevelCompleted;
                    break;
                case UserActionType.LevelSelected:
                    result = LevelSelected;
                    break;
                default:
                    result = 0;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Example: a level that is neither skipped nor completed costs 5 to skip; once either flag
        /// is set, skipping costs 0.
        /// </summary>
        private static int GetSkipCost()
        {
            LevelData currentLevelData = GameData.CurrentLevelData;
            if (currentLevelData == null)
            {
                return 0;
            }
            int result = 0;
            if (!currentLevelData.Skipped && !currentLevelData.Completed)
            {
                result = SkipLevel;
            }
            return result;
        }

        /// <summary>
        /// Tier n (small 1, medium 2, full 3) costs HintCost only while HintsUsed is below n.
        /// Example with HintsUsed = 1: SmallHint gives 0, while MediumHint and FullHint give 5.
        /// With HintsUsed = 3 every tier gives 0.
        /// </summary>
        private static int GetHintCost(UserActionType hintType)
        {
            LevelData currentLevelData = GameData.CurrentLevelData;
            if (currentLevelData == null)
            {
                return 0;
            }
            int result = 0;
            if (hintType == UserActionType.SmallHint && currentLevelData.HintsUsed < 1)
            {
                result = HintCost;
            }
            else if (hintType == UserActionType.MediumHint && currentLevelData.HintsUsed < 2)
            {
                if (currentLevelData.HintsUsed < 1)
                {
                    result = HintCost;
                }
                result = HintCost;
            }
            else if (hintType == UserActionType.FullHint && currentLevelData.HintsUsed < 3)
            {
                result = HintCost;
            }
            return result;
        }
    }
}
