using UnityEngine;

/// <summary>
/// A manager of one scene; Instance is the one of the scene that woke last.
/// </summary>
public class SingletonPerSceneMonoBehaviour<T> : MonoBehaviour where T : SingletonPerSceneMonoBehaviour<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
    }
}
