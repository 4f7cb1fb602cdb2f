// Stand-in for NGUI's UIGrid and UIScrollView: the grid lays its children out in cells; the scroll view holds nothing.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;

    public void AddChild(Transform t)
    {
        if (t.parent != transform) t.parent = transform;
        Reposition();
    }

    /// <summary>Puts the children in cells, in their order, starting a new line after maxPerLine (0: one line).</summary>
    public void Reposition()
    {
        int x = 0, y = 0;
        foreach (Transform t in transform)
        {
            if (hideInactive && !t.gameObject.activeSelf) continue;
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; y++; }
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public void UpdatePosition() { }
}
