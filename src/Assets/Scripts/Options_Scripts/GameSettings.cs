/*
 * Holds three player settings: sound effects volume, music volume and an animation speed
 * multiplier. Each setter stores the value, writes it to PlayerPrefs, saves at once and then
 * raises that setting's change event. The static constructor runs Initialize before the first
 * access to any member. Sound effects volume and speed are loaded from PlayerPrefs with a default
 * of 1, and music volume comes from MusicManager's last heard volume or 1. Because loading goes
 * through the setters, the values are saved back and the events fire for any handlers already
 * attached.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Options_Scripts {
    public static class GameSettings {
        public static event Action SfxVolumeChanged;
        public static event Action MusicVolumeChanged;
        public static event Action AnimationSpeedChanged;

        private const string OptionsSfxKey = "SfxVolume";
        private const string OptionsMusicKey = "MusicVolume";
        private const string OptionsAnimationSpeedKey = "AnimationSpeed";

        private static float _sfxVolume;
        private static float _musicVolume;
        private static float _animationsSpeedMultiplier; 


        public static float SfxVolume
        {
            get
            {
                return _sfxVolume;
            }
            set
            {
                _sfxVolume = value;
                PlayerPrefs.SetFloat(OptionsSfxKey, _sfxVolume);
                PlayerPrefs.Save();

                if (SfxVolumeChanged != null) {
                    SfxVolumeChanged();
                }
            }
        }

        public static float MusicVolume
        {
            get
            {
                return _musicVolume;
            }
            set
            {
                _musicVolume = value;
                PlayerPrefs.SetFloat(OptionsMusicKey, _musicVolume);
                PlayerPrefs.Save();

                if (MusicVolumeChanged != null) {
                    MusicVolumeChanged();
                }
            }
        }

        public static float AnimationSpeedMultiplier
        {
            get {
                return _animationsSpeedMultiplier;
            }
            set {
                _animationsSpeedMultiplier = value;
                PlayerPrefs.SetFloat(OptionsAnimationSpeedKey, _animationsSpeedMultiplier);
                PlayerPrefs.Save();

                if (AnimationSpeedChanged != null) {
                    AnimationSpeedChanged();
                }
            }
        }

        public static float GetRawAnimationSpeedMultiplier(){
            return _animationsSpeedMultiplier;
        }

        static GameSettings() {
            Initialize();
        }

        private static void Initialize() {
            SfxVolume = PlayerPrefs.GetFloat(OptionsSfxKey, 1);
            // Music volume is not read from PlayerPrefs here; it follows the running MusicManager
            // when one exists.
            if (MusicManager.IsInstantiated)
                MusicVolume = MusicManager.Instance.LastHeardVolume;
            else
                MusicVolume = 1;
            AnimationSpeedMultiplier = PlayerPrefs.GetFloat(OptionsAnimationSpeedKey, 1);
            PlayerPrefs.Save();
           
        }
    }
}
