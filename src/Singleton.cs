using UnityEngine;

/// <summary>
/// Base of a component that the scene holds once, reached through Instance.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    /// <summary>
    /// The registered instance, else the first T found in the scene (subclasses included); null
    /// when there is none.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Registers this as the instance when there is none yet. A second one is destroyed with its
    /// object, and false tells its Awake to stop.
    /// </summary>
    protected bool CheckInstance()
    {
        if (instance == null)
        {
            instance = this as T;
            return true;
        }
        if (instance == this)
        {
            return true;
        }
        Destroy(gameObject);
        return false;
    }
}
