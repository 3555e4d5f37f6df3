// Stand-in for the Unity engine (UnityEngine): not the engine, only what this project's scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Simulated time: each Host.RunFrame is one frame of a fixed 1/60 s.</summary>
    public static class Time
    {
        public static float deltaTime => 1f / 60f;

        public static float time { get; private set; }

        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            time = (float)(frameCount * (double)deltaTime);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>UNITY_PERSISTENT_DATA_PATH when set, else a folder under the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                return string.IsNullOrEmpty(path)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Assembly-CSharp")
                    : path;
            }
        }
    }

    /// <summary>Floats kept in memory and in PlayerPrefs.txt (key=value lines) under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, float> Values = new Dictionary<string, float>();
        private static string _loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        /// <summary>Loads the file on first access, and again when persistentDataPath has changed.</summary>
        private static void Load()
        {
            string path = FilePath;
            if (path == _loadedFrom)
            {
                return;
            }
            _loadedFrom = path;
            Values.Clear();
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                int separator = line.LastIndexOf('=');
                if (separator > 0 && float.TryParse(line.Substring(separator + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                {
                    Values[line.Substring(0, separator)] = value;
                }
            }
        }

        public static void SetFloat(string key, float value)
        {
            Load();
            Values[key] = value;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            Load();
            return Values.TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static void Save()
        {
            Load();
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, float> pair in Values)
            {
                lines.Add(pair.Key + "=" + pair.Value.ToString(CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(FilePath, lines);
        }
    }

    /// <summary>No art ships: Load hands a blank placeholder named after the path's last segment.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new()
        {
            return new T { name = path.Substring(path.LastIndexOf('/') + 1) };
        }
    }

    /// <summary>
    /// The host's side: what the Unity editor's scene files and the player loop do. The host builds
    /// the scene (objects, prefabs, serialized values), names the active scene and advances frames.
    /// </summary>
    public static class Host
    {
        /// <summary>A prefab asset (as a child of parent when given): it and its children never wake.</summary>
        public static GameObject CreatePrefab(string name, GameObject parent = null)
        {
            GameObject prefab = new GameObject(name);
            prefab.isPrefab = true;
            if (parent != null)
            {
                prefab.transform.SetParent(parent.transform, false);
            }
            return prefab;
        }

        /// <summary>Sets a field by name, private ones and base types' included, as a scene file's value would.</summary>
        public static void SetField(Object target, string fieldName, object value)
        {
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(fieldName, flags);
                if (field != null)
                {
                    field.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, fieldName);
        }

        /// <summary>One frame: Time advances by deltaTime, then the waiting coroutines resume.</summary>
        public static void RunFrame()
        {
            Time.Advance();
            Coroutine.ResumeAll();
        }

        public static void SetActiveScene(string name)
        {
            SceneManager.ActiveScene = new Scene(name);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        internal static Scene ActiveScene = new Scene(string.Empty);

        public static Scene GetActiveScene() => ActiveScene;
    }
}
