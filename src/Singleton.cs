using UnityEngine;

/// <summary>
/// A component of which one instance is shared: the last one to wake becomes Instance.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            return instance;
        }

    }

    protected virtual void Awake()
    {
        instance = (T)this;
    }
}
