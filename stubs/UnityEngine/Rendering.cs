// Stand-in for the Unity engine (UnityEngine): not the engine, only what this project's scripts call.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material
    {
        public Texture mainTexture { get; set; }
    }

    /// <summary>Draws nothing; it keeps what a renderer is told.</summary>
    public class Renderer : Component
    {
        private Material _material;

        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }

        public Material material
        {
            get { return _material ?? (_material = new Material()); }
            set { _material = value; }
        }

        internal override void CopyBuiltInState(Component source)
        {
            Renderer other = (Renderer)source;
            enabled = other.enabled;
            sortingOrder = other.sortingOrder;
            if (other._material != null)
            {
                material.mainTexture = other._material.mainTexture;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        internal override void CopyBuiltInState(Component source)
        {
            base.CopyBuiltInState(source);
            sprite = ((SpriteRenderer)source).sprite;
        }
    }

    public class LineRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        public bool isStopped { get; private set; }

        public void Stop()
        {
            isStopped = true;
        }

        internal override void CopyBuiltInState(Component source)
        {
            isStopped = ((ParticleSystem)source).isStopped;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class AnimationClip : Object
    {
        public float length { get; internal set; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    /// <summary>
    /// Plays no animation: it keeps its parameters and the triggers set since the last Rebind.
    /// Every clip lasts ClipLength seconds and no transition is ever in progress.
    /// </summary>
    public class Animator : Behaviour
    {
        /// <summary>Length of the current clip, in seconds (the scene may set it).</summary>
        public float ClipLength = 1f;

        private readonly List<string> _triggers = new List<string>();
        private readonly Dictionary<string, int> _integers = new Dictionary<string, int>();
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        /// <summary>Host side: the triggers set since the last Rebind, in order.</summary>
        public IReadOnlyList<string> Triggers => _triggers;

        public void SetTrigger(string name) => _triggers.Add(name);

        public void SetInteger(string name, int value) => _integers[name] = value;

        public int GetInteger(string name) => _integers.TryGetValue(name, out int value) ? value : 0;

        public void SetBool(string name, bool value) => _bools[name] = value;

        public bool GetBool(string name) => _bools.TryGetValue(name, out bool value) && value;

        public void Rebind()
        {
            _triggers.Clear();
            _integers.Clear();
            _bools.Clear();
        }

        public bool IsInTransition(int layerIndex) => false;

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = "Clip", length = ClipLength } } };
        }

        internal override void CopyBuiltInState(Component source)
        {
            base.CopyBuiltInState(source);
            ClipLength = ((Animator)source).ClipLength;
        }
    }
}
