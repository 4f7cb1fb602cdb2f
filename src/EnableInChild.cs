/*
 * Each frame, copies the enabled state of an Image onto a TextMeshPro child, doing nothing when no
 * child is set.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EnableInChild : MonoBehaviour
{
    [SerializeField] private Image self = null;
    [SerializeField] private TextMeshProUGUI child = null;

    private void Update()
    {
        if (child != null)
        {
            child.enabled = self.enabled;
        }
    }
}
