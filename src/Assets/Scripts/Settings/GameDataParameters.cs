/*
 * Builds the profile save path by joining Unity's persistent data directory and the fixed file
 * name with a slash.
 */
using UnityEngine;

namespace Assets.Scripts.Settings {
    public static class GameDataParameters {
        public const string ProfileSaveFileName = "save.bin";
        public static string ProfileSaveFilePath {
            get {
                return string.Format("{0}/{1}", Application.persistentDataPath, ProfileSaveFileName);
            }
        }
    }
}
