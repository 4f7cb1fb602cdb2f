using System;
using System.Collections;
using UnityEngine;
using CoroutineExtension;

/// <summary>
/// Coroutine helpers callable from anywhere: waits to yield, delayed callbacks, and coroutines run
/// on one hidden runner that is kept across scenes.
/// </summary>
public static class CoroutineCommon
{
    private static CoroutineRunner runner;

    /// <summary>
    /// Created on first use, and again if a scene change or a reset destroyed it.
    /// </summary>
    internal static CoroutineRunner Runner
    {
        get
        {
            if (runner == null)
            {
                GameObject obj = new GameObject("CoroutineCommon");
                obj.hideFlags = HideFlags.HideInHierarchy;
                UnityEngine.Object.DontDestroyOnLoad(obj);
                runner = obj.AddComponent<CoroutineRunner>();
            }
            return runner;
        }
    }

    /// <summary>
    /// Yielded inside a coroutine, resumes it after time seconds.
    /// </summary>
    public static WaitForSeconds Wait(float time)
    {
        return new WaitForSeconds(time);
    }

    /// <summary>
    /// Runs action after time seconds, on the runner.
    /// </summary>
    public static Coroutine Wait(float time, Action action)
    {
        return Start(IWait(time, action));
    }

    /// <summary>
    /// Runs action on the next frame.
    /// </summary>
    public static Coroutine Wait(Action action)
    {
        return Wait(0f, action);
    }

    public static Coroutine Start(IEnumerator routine)
    {
        return Runner.StartCoroutine(routine);
    }

    /// <summary>
    /// Stops routine if it is the very iterator running on the runner.
    /// </summary>
    public static void Stop(IEnumerator routine)
    {
        Runner.StopCoroutine(routine);
    }

    private static IEnumerator IWait(float time, Action action)
    {
        yield return new WaitForSeconds(time);
        action();
    }
}
