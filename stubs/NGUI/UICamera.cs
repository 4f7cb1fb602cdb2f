// Stand-in for NGUI's UICamera: the event camera of the UI, reached for its Camera.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public Camera cachedCamera { get { return GetComponent<Camera>(); } }
}
