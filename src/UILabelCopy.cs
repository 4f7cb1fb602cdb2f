/*
 * Keeps label's text equal to copybase's, checking every frame. With runonce it disables itself
 * after the first copy that changes the text.
 */
using UnityEngine;

public class UILabelCopy : MonoBehaviour
{
    [SerializeField]
    private UILabel label;

    [SerializeField]
    private UILabel copybase;

    [SerializeField]
    private bool runonce = true;

    private void Update()
    {
        if (label != null && copybase != null && label.text != copybase.text)
        {
            label.text = copybase.text;
            if (runonce) { enabled = false; }
        }
    }
}
