using UnityEngine;

/// <summary>
/// A manager that lives across scenes; Instance is set when it wakes.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    public static T Instance { get; private set; }

    public static bool IsInstantiated
    {
        get
        {
            return Instance != null;
        }
    }

    protected virtual void Awake()
    {
        Instance = (T)this;
        DontDestroyOnLoad(gameObject);
    }
}
