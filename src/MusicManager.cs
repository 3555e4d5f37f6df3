using Assets.Scripts.Options_Scripts;
using UnityEngine;

/// <summary>
/// Plays the music, which follows the music volume of the settings.
/// </summary>
public class MusicManager : SingletonMonoBehaviour<MusicManager>
{
    private AudioSource _musicSource;

    /// <summary>
    /// The volume the music plays at.
    /// </summary>
    public float LastHeardVolume
    {
        get
        {
            return _musicSource.volume;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        _musicSource = GetComponent<AudioSource>();
        _musicSource.volume = PlayerPrefs.GetFloat("MusicVolume", _musicSource.volume);
        // The first touch of the settings loads them, taking the music volume from this source.
        GameSettings.MusicVolumeChanged += OnMusicVolumeChanged;
        OnMusicVolumeChanged();
        _musicSource.Play();
    }

    private void OnMusicVolumeChanged()
    {
        _musicSource.volume = GameSettings.MusicVolume;
    }
}
