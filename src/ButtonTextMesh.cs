using UnityEngine;

/// <summary>
/// A lock button that shows its value in the TextMesh on its object.
/// </summary>
public class ButtonTextMesh : MonoBehaviour
{
    private TextMesh textmesh;

    public string Text
    {
        get { return TextMesh.text; }
        set { TextMesh.text = value; }
    }

    /// <summary>
    /// Looked up on first use, so it works before this button's own Awake.
    /// </summary>
    private TextMesh TextMesh
    {
        get
        {
            if (textmesh == null) textmesh = GetComponent<TextMesh>();
            return textmesh;
        }
    }
}
