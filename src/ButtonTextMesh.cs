using UnityEngine;

/// <summary>
/// A lock button that shows its value in the TextMesh on its object.
/// </summary>
public class ButtonTextMesh : MonoBehaviour
{
    private TextMesh textmesh;

    /// <summary>
    /// Looked up on first use, so it works before this button's own Awake.
    /// </summary>
    public string Text
    {
        get
        {
            if (textmesh == null)
            {
                textmesh = GetComponent<TextMesh>();
            }
            return textmesh.text;
        }
        set
        {
            if (textmesh == null)
            {
                textmesh = GetComponent<TextMesh>();
            }
            textmesh.text = value;
        }
    }
}
