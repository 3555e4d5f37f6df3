// Stand-in for the Unity engine (UnityEngine): not the engine, only what this project's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of everything the scene holds. Destroy is immediate here (one scene, no frame end).</summary>
    public class Object
    {
        /// <summary>
        /// Nothing here overloads == or the bool conversion, so a destroyed object still tests
        /// unequal to null in this stub, unlike Unity, where a destroyed Object compares equal to
        /// null.
        /// </summary>
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>Clones the hierarchy; then the clone wakes.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            return Lifecycle.CloneTree(original, new Dictionary<Object, Object>());
        }

        /// <summary>A GameObject: OnDestroy on its woken behaviours and its children's, then detached.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                Lifecycle.DestroyGameObject(gameObject);
            }
            else if (obj is Component component && !(component is Transform) && !component.destroyed)
            {
                // The component leaves its object's list at once, whereas Unity removes it only
                // after the current frame's updates; a Transform is silently skipped here, whereas
                // Unity refuses to destroy it and logs an error.
                component.gameObject.components.Remove(component);
                Lifecycle.DestroyComponent(component);
            }
        }

        /// <summary>No-op: the stand-in has one scene.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
        }

        public Transform transform { get; }

        /// <summary>Itself (RobotBehaviour reads EndgameParticles.gameObject).</summary>
        public GameObject gameObject => this;

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>This object or an ancestor is a prefab asset: it never wakes.</summary>
        internal bool InPrefab => isPrefab || (transform.parent != null && transform.parent.gameObject.InPrefab);

        public void SetActive(bool value)
        {
            if (activeSelf != value)
            {
                activeSelf = value;
                Lifecycle.Wake(this);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Lifecycle.FillEmptyArrays(component, component.GetType(), 0);
            if (activeInHierarchy && !InPrefab)
            {
                Lifecycle.WakeComponent(component);
            }
            return component;
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        /// <summary>This object and its descendants, depth-first, skipping inactive objects.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            if (activeInHierarchy)
            {
                Collect(this, found);
            }
            return found.ToArray();
        }

        private static void Collect<T>(GameObject gameObject, List<T> found)
        {
            foreach (Component component in gameObject.components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            foreach (Transform child in gameObject.transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    Collect(child.gameObject, found);
                }
            }
        }
    }

    public class Component : Object
    {
        internal bool woken;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        /// <summary>Copies the stand-in's own state of a built-in component onto its clone.</summary>
        internal virtual void CopyBuiltInState(Component source)
        {
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;

        internal override void CopyBuiltInState(Component source) => enabled = ((Behaviour)source).enabled;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine);
    }

    /// <summary>Translation only: world position = parent's world position + localPosition.</summary>
    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition { get; set; }

        /// <summary>Stored only: it turns nothing, children included.</summary>
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform parent { get; private set; }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
        }

        /// <summary>The first direct child with that name, or null.</summary>
        public Transform Find(string childName) => children.Find(child => child.gameObject.name == childName);
    }
}
