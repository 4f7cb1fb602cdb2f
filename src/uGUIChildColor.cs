using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The Unity UI twin of NGUIChildColor: tints a list of images in one call.
/// </summary>
public class uGUIChildColor : MonoBehaviour
{
    [SerializeField]
    private List<Image> childs;

    public void SetColor(Color color)
    {
        // Null list entries are skipped.
        if (childs == null) return;
        for (int i = 0; i < childs.Count; i++)
        {
            if (childs[i] != null)
                childs[i].color = color;
        }
    }
}
