// Stand-in for Unity Standard Assets' BlurOptimized image effect: a component to switch on and off; it draws nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
    }
}
