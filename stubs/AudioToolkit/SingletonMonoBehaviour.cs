// Stand-in for the Audio Toolkit's SingletonMonoBehaviour<T>: Instance is the scene's live T, set when it wakes.
using UnityEngine;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    static T instance;

    public static T Instance { get { return instance; } }

    protected virtual void Awake()
    {
        if (instance == null) instance = (T)this;
    }
}
