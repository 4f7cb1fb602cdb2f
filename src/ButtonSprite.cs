using UnityEngine;

/// <summary>
/// A lock button drawn by the SpriteRenderer on its object and tapped through its Collider2D.
/// </summary>
public class ButtonSprite : MonoBehaviour
{
    private SpriteRenderer render;
    private Collider2D coll;

    private SpriteRenderer Render
    {
        get
        {
            if (render == null)
            {
                render = GetComponent<SpriteRenderer>();
            }
            return render;
        }
    }

    private Collider2D Coll
    {
        get
        {
            if (coll == null)
            {
                coll = GetComponent<Collider2D>();
            }
            return coll;
        }
    }

    /// <summary>
    /// The sprite shown on the button.
    /// </summary>
    public Sprite GetSprite
    {
        get
        {
            return Render.sprite;
        }
        set
        {
            Render.sprite = value;
        }
    }

    public Color color
    {
        get
        {
            return Render.color;
        }
        set
        {
            Render.color = value;
        }
    }

    public bool IsColl
    {
        get
        {
            return Coll.enabled;
        }
        set
        {
            Coll.enabled = value;
        }
    }
}
