/*
 * Sets the localization file extension, the language marker and default language names, and the
 * language folder under Unity's persistent data path.
 */
using UnityEngine;

namespace Assets.Scripts.LocalizationSystem
{

    public static class LocalizationParameters
    {
        public const string LocalizationFileExtension = "txt";
        public const string LanguageFileMarker = "LanguageName";
        public const string DefaultLanguage = "English";
        public const string DefaultLanguageAlternative = "Polski";

        public static string LocalizationFolderPath => Application.persistentDataPath + "/Localizations/";

        /// <summary>
        /// Each read builds a new array.
        /// </summary>
        public static string[] NewLineCharacters => new string[] { "/n", "\n" };


    }
}
