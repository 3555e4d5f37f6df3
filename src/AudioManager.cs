using System;
using Assets.Scripts.Enumerators;
using Assets.Scripts.Extensions;
using Assets.Scripts.Options_Scripts;
using UnityEngine;

/// <summary>
/// Plays sound effects at the SFX volume of the settings: one-shots, loops, and the clips set in
/// the scene for each ActionSoundType.
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    [SerializeField]
    private ActionSoundData[] _actionSounds;

    private AudioSource _audioSource;

    protected override void Awake()
    {
        base.Awake();
        _audioSource = GetComponent<AudioSource>();
    }

    public void PlayOneShot(AudioClip clip)
    {
        _audioSource.PlayOneShot(clip, GameSettings.SfxVolume);
    }

    /// <summary>
    /// Loops the clip on a source of its own; the returned action stops that loop.
    /// </summary>
    public Action LoopSound(AudioClip clip)
    {
        AudioSource loopSource = gameObject.AddComponent<AudioSource>();
        loopSource.clip = clip;
        loopSource.loop = true;
        loopSource.volume = GameSettings.SfxVolume;
        loopSource.Play();

        return () =>
        {
            loopSource.Stop();
            Destroy(loopSource);
        };
    }

    public void PlayActionSound(ActionSoundType soundType)
    {
        for (int i = 0; i < _actionSounds.Length; i++)
        {
            if (_actionSounds[i].SoundType == soundType)
            {
                PlayOneShot(_actionSounds[i].AudioClips.GetRandomElement());
            }
        }
    }

    [Serializable]
    public class ActionSoundData
    {
        public ActionSoundType SoundType;
        public AudioClip[] AudioClips;
    }
}
