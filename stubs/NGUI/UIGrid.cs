// Stand-in for NGUI's UIGrid and UIScrollView: the grid lays its active children out in a row of cells; the scroll view holds nothing.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    /// <summary>A cell's width (a scene's setting that no caller sets).</summary>
    const float CellWidth = 200f;

    public void AddChild(Transform t)
    {
        if (t.parent != transform) t.parent = transform;
        Reposition();
    }

    /// <summary>Puts the active children in cells, in their order, one row from the grid's origin.</summary>
    public void Reposition()
    {
        int x = 0;
        foreach (Transform t in transform)
        {
            if (!t.gameObject.activeSelf) continue;
            t.localPosition = new Vector3(CellWidth * x++, 0f, t.localPosition.z);
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public void UpdatePosition() { }
}
