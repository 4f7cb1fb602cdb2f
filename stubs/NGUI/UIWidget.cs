// Stand-in for NGUI's widgets (UIWidget, UILabel, UIBasicSprite, UISprite, UI2DSprite): colour, alpha, size, text and sprite name held.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    int mWidth = 100;
    int mHeight = 100;
    float mAspectRatio = 1f;
    AspectRatioSource mKeepAspectRatio = AspectRatioSource.Free;

    public Color color { get; set; } = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { var c = color; c.a = value; color = c; }
    }

    public GameObject cachedGameObject { get { return gameObject; } }

    /// <summary>Leaving Free keeps the current width/height ratio: later width (or height) changes carry the other side along.</summary>
    public AspectRatioSource keepAspectRatio
    {
        get { return mKeepAspectRatio; }
        set
        {
            if (value != AspectRatioSource.Free) mAspectRatio = (float)mWidth / mHeight;
            mKeepAspectRatio = value;
        }
    }

    public int width
    {
        get { return mWidth; }
        set
        {
            mWidth = value;
            if (mKeepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(value / mAspectRatio);
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            mHeight = value;
            if (mKeepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(value * mAspectRatio);
        }
    }

    public void UpdateAnchors() { }
}

public class UILabel : UIWidget
{
    public string text { get; set; } = "";
    public int spacingX { get; set; }
    public int spacingY { get; set; }
    public float floatSpacingX { get; set; }
    public float floatSpacingY { get; set; }
}

public class UIBasicSprite : UIWidget
{
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas { get; set; }
    public string spriteName { get; set; }

    /// <summary>Takes the size of the sprite in the atlas, as NGUI does.</summary>
    public void MakePixelPerfect()
    {
        var sprite = atlas != null ? atlas.GetSprite(spriteName) : null;
        if (sprite == null) return;
        width = sprite.width;
        height = sprite.height;
    }
}

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D { get; set; }
}
