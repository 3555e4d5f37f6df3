// Stand-in for the Unity engine (UnityEngine): not the engine, only what this project's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What the Unity player does around components: waking (Awake), destroying (OnDestroy),
    /// cloning (Instantiate) and giving serialized arrays their empty value.
    /// Serialized fields: instance fields, public or [SerializeField], not [NonSerialized], not readonly.
    /// </summary>
    internal static class Lifecycle
    {
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private const int MaxDepth = 10;

        /// <summary>Calls the first parameterless method of that name, from the runtime type up.</summary>
        private static void SendMessage(Component component, string message)
        {
            for (Type type = component.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, Declared, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    // An exception thrown in Awake or OnDestroy reaches the caller here, unlike
                    // Unity, which logs it and goes on.
                    method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }

        internal static void WakeComponent(Component component)
        {
            if (!component.woken && !component.destroyed)
            {
                component.woken = true;
                SendMessage(component, "Awake");
            }
        }

        /// <summary>Wakes the object and its active descendants, parents first, unless inactive or a prefab.</summary>
        internal static void Wake(GameObject gameObject)
        {
            if (gameObject.activeInHierarchy && !gameObject.InPrefab)
            {
                WakeTree(gameObject);
            }
        }

        private static void WakeTree(GameObject gameObject)
        {
            if (gameObject.activeSelf && !gameObject.destroyed)
            {
                foreach (Component component in gameObject.components.ToArray())
                {
                    WakeComponent(component);
                }
                foreach (Transform child in gameObject.transform.children.ToArray())
                {
                    WakeTree(child.gameObject);
                }
            }
        }

        internal static void DestroyComponent(Component component)
        {
            if (!component.destroyed)
            {
                component.destroyed = true;
                if (component.woken && component is MonoBehaviour)
                {
                    SendMessage(component, "OnDestroy");
                }
            }
        }

        internal static void DestroyGameObject(GameObject gameObject)
        {
            if (gameObject.destroyed)
            {
                return;
            }
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components.ToArray())
            {
                DestroyComponent(component);
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                DestroyGameObject(child.gameObject);
            }
            gameObject.transform.SetParent(null, true);
        }

        /// <summary>Serialized fields of a type and its bases, stopping at the stand-in's own types.</summary>
        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != null && type.Assembly != typeof(Object).Assembly; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(Declared))
                {
                    if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false)
                        && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                    {
                        yield return field;
                    }
                }
            }
        }

        /// <summary>A [Serializable] plain class: not an engine object, a delegate or a system type.</summary>
        private static bool IsSerializableClass(Type type)
        {
            return type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type)
                && !typeof(Delegate).IsAssignableFrom(type) && !type.FullName.StartsWith("System.", StringComparison.Ordinal);
        }

        private static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>What Instantiate copies; other values are left as the clone's constructor made them.</summary>
        private static bool IsCopied(Type type)
        {
            return type.IsArray || IsList(type) || type.IsValueType || type == typeof(string)
                || typeof(Object).IsAssignableFrom(type) || IsSerializableClass(type);
        }

        /// <summary>Null serialized arrays become empty arrays, also inside [Serializable] values.</summary>
        internal static void FillEmptyArrays(object target, Type type, int depth)
        {
            foreach (FieldInfo field in SerializedFields(type))
            {
                object value = field.GetValue(target);
                if (value == null && field.FieldType.IsArray)
                {
                    // Only null arrays are filled. A null serialized List or [Serializable] class
                    // field stays null, whereas Unity's serializer gives an empty list or a new
                    // instance.
                    field.SetValue(target, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                }
                else if (value != null && depth < MaxDepth)
                {
                    foreach (object item in value is Array array ? array : new[] { value })
                    {
                        if (item != null && IsSerializableClass(item.GetType()))
                        {
                            FillEmptyArrays(item, item.GetType(), depth + 1);
                        }
                    }
                }
            }
        }

        /// <summary>Clones the hierarchy, then the components' state with references remapped, then wakes it.</summary>
        internal static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            List<Component> sources = new List<Component>();
            GameObject root = CloneObjects(original, null, map, sources);
            foreach (Component source in sources)
            {
                Component clone = (Component)map[source];
                clone.CopyBuiltInState(source);
                CopyFields(source, clone, source.GetType(), map, 0);
                FillEmptyArrays(clone, clone.GetType(), 0);
            }
            Wake(root);
            return root;
        }

        private static GameObject CloneObjects(GameObject original, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject clone = new GameObject(original.name);
            clone.transform.SetParent(parent, false);
            // The clone root has no parent: it keeps the original's world position (its local one when a root).
            clone.transform.localPosition = parent == null ? original.transform.position : original.transform.localPosition;
            clone.transform.rotation = original.transform.rotation;
            clone.SetActive(original.activeSelf);
            map[original] = clone;
            map[original.transform] = clone.transform;
            foreach (Component component in original.components)
            {
                if (!(component is Transform))
                {
                    Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                    copy.gameObject = clone;
                    clone.components.Add(copy);
                    map[component] = copy;
                    sources.Add(component);
                }
            }
            foreach (Transform child in original.transform.children)
            {
                CloneObjects(child.gameObject, clone.transform, map, sources);
            }
            return clone;
        }

        private static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo field in SerializedFields(type))
            {
                object value = field.GetValue(source);
                if (value == null || IsCopied(value.GetType()))
                {
                    field.SetValue(target, CopyValue(value, map, depth));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value is Object engineObject)
            {
                return map.TryGetValue(engineObject, out Object clone) ? clone : engineObject;
            }
            if (value == null || !IsCopied(value.GetType()) || depth > MaxDepth)
            {
                return null;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (IsList(type))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            if (IsSerializableClass(type))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, map, depth + 1);
                return copy;
            }
            return value;
        }
    }
}
