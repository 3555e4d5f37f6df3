// Stand-in for the Unity engine (UnityEngine): not the engine, only what this project's scripts call.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A blank clip: the host names it after its use.</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>Plays nothing: it records the names of the clips it would play in Heard.</summary>
    public class AudioSource : Behaviour
    {
        /// <summary>Host side: names of the clips played since the host last cleared the list.</summary>
        public static List<string> Heard { get; } = new List<string>();

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float volume { get; set; } = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            if (clip != null)
            {
                Heard.Add(clip.name);
            }
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null)
            {
                Heard.Add(clip.name);
            }
        }

        internal override void CopyBuiltInState(Component source)
        {
            base.CopyBuiltInState(source);
            AudioSource other = (AudioSource)source;
            clip = other.clip;
            loop = other.loop;
            volume = other.volume;
        }
    }
}
