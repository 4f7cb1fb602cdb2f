/*
 * Stage background camera that adds an optional overlay object and a cached blur component on top
 * of BaseCamera. Init must run before IsBlur does anything, since Init caches the BlurOptimized
 * component and the overlay's SpriteRenderer. IsUpEffect is the gated switch that acts only when
 * bgeffect is ON, while IsUpEffectObj toggles the overlay regardless of bgeffect.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// ステージ用のカメラクラス
/// </summary>
public class BgCamera : BaseCamera
{
    /// <summary>
    /// 背景黒塗りフィルター
    /// </summary>
    [SerializeField]
    private GameObject upeffect_obj;

    /// <summary>
    /// 背景及び壁などを掛けるブラー効果
    /// </summary>
    [SerializeField]
    private Gauss gauss;

    /// <summary>
    /// ブラーオブジェクトへのキャッシュ用
    /// </summary>
    private BlurOptimized blur;

    private SpriteRenderer upeffect_sprite;

    public BgEffect bgeffect = BgEffect.OFF;

    public BgGauss bggauss = BgGauss.OFF;

    public bool IsBlur
    {
        get
        {
            // Until Init has cached the blur component this reads false and the setter does
            // nothing.
            return (this.blur != null) && this.blur.enabled;
        }
        set
        {
            if (this.blur != null)
            {
                this.blur.enabled = value;
            }
        }
    }

    public bool IsUpEffect
    {
        get
        {
            bool ret = false;
            // Without an overlay object the effect always reads as off.
            if (this.upeffect_obj != null)
            {
                ret = this.upeffect_obj.activeSelf;
            }
            return ret;
        }
        set
        {
            // With bgeffect OFF the request is dropped and the overlay keeps whatever state it
            // had.
            if (this.upeffect_obj != null && this.bgeffect == BgEffect.ON)
            {
                this.upeffect_obj.SetActive(value);
            }
        }
    }

    public bool IsUpEffectObj
    {
        get
        {
            return this.upeffect_obj.activeSelf;
        }
        set
        {
            this.upeffect_obj.SetActive(value);
        }
    }

    public enum BgEffect
    {
        OFF,
        ON
    }

    public enum BgGauss
    {
        OFF,
        ON
    }

    public void Init()
    {
        this.blur = this.CacheGameObject.GetComponent<BlurOptimized>();
        if (this.upeffect_obj != null)
        {
            this.upeffect_sprite = this.upeffect_obj.GetComponent<SpriteRenderer>();
            this.upeffect_sprite.SetColor(0.6f);
        }
        if (!this.IsGaussEnable() && this.upeffect_sprite != null)
        {
            this.upeffect_sprite.SetColor(0.6f);
        }
        // The overlay starts hidden: if it is still active after setup, it is switched off through
        // the ungated IsUpEffectObj.
        if (this.IsUpEffect)
        {
            this.IsUpEffectObj = false;
        }
    }

    private bool IsGaussEnable()
    {
        return false;
    }
}
