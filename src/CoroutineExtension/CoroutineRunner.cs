using UnityEngine;

namespace CoroutineExtension
{
    /// <summary>
    /// The hidden object that CoroutineCommon runs its coroutines on. It is kept across scene
    /// loads, so a coroutine started through CoroutineCommon outlives the scene that started it.
    /// </summary>
    public class CoroutineRunner : MonoBehaviour
    {
    }
}
