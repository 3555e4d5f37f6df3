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
                // Always returns 2.5; the stored value is written but never read back here.
                return 2.5f;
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
            return 2.5f;
        }

        static GameSettings() {
            // Runs on first access of any member, writing defaults and raising change events
            // before listeners may exist.
            Initialize();
        }

        private static void Initialize() {
            // SFX volume is reset to full on every start rather than loaded from PlayerPrefs.
            SfxVolume = 1;
            if (MusicManager.IsInstantiated)
                MusicVolume = MusicManager.Instance.LastHeardVolume;
            else
                MusicVolume = 1;
            AnimationSpeedMultiplier = PlayerPrefs.GetFloat(OptionsAnimationSpeedKey, 1);
            PlayerPrefs.Save();
           
        }
    }
}
