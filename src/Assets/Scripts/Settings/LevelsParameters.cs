/*
 * Holds level constants and a lazily built, cached list with the name of every TilesetType value,
 * in the order Enum.GetValues returns them.
 */
using System;
using Assets.Scripts.Enumerators;

namespace Assets.Scripts.Settings
{
    public static class LevelsParameters
    {
        public const int InitialUnlockedLevelsCount = 1;
        /// <summary>
        /// Format pattern with two slots; string.Format with "a" and "b" yields "a_b".
        /// </summary>
        public const string LevelsNameSequence = "{0}_{1}";
        private static string[] _tilesetTypeNames;

        public static string[] TilesetTypes
        {
            get
            {
                // Built once on the first read; later reads return the same array instance.
                if (_tilesetTypeNames == null)
                {
                    Array tilesetTypeValues = Enum.GetValues(typeof(TilesetType));
                    _tilesetTypeNames = new string[tilesetTypeValues.Length];

                    for (int i = 0; i < _tilesetTypeNames.Length; i++)
                    {
                        _tilesetTypeNames[i] = tilesetTypeValues.GetValue(i).ToString();
                    }
                }
                return _tilesetTypeNames;
            }
        }
    }
}
