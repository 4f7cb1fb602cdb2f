using UnityEngine;

/// <summary>
/// A lock button with a label sprite drawn on it.
/// </summary>
public class ButtonLabel : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer label;

    public Sprite LabelSprite
    {
        get
        {
            return label.sprite;
        }
        set
        {
            label.sprite = value;
        }
    }
}
