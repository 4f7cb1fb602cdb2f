using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>
    /// Gaussian blur image effect on a camera; the cameras only read whether it is enabled.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class Gauss : MonoBehaviour
    {
    }
}
