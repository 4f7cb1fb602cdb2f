/*
 * Base for the game's cameras, wrapping a tk2dCamera on the same GameObject and exposing its
 * pixels per meter, field of view, zoom and point conversions. GetTK2DCamera looks the component
 * up on first use and caches it, and GetCamera and the three conversion methods all go through it
 * to tk2d's ScreenCamera. The constructor creates the bloom parameter struct.
 */
using UnityEngine;
using GameExtention;

public class BaseCamera : BaseObject
{
    [SerializeField]
    private tk2dCamera _camera;

    protected struct UnityBloomParams
    {
        public float threshold;
        public float intensity;
    }

    protected UnityBloomParams unity_bloomparams;

    public BaseCamera()
    {
        this.unity_bloomparams = new UnityBloomParams();
    }

    /// <summary>
    /// レイヤーコンポーネント
    /// </summary>
    public Camera GetCamera
    {
        get
        {
            // Resolves through GetTK2DCamera, so the first read may trigger the component lookup.
            return this.GetTK2DCamera.ScreenCamera;
        }
    }

    /// <summary>
    /// TK2DのModuleComponent
    /// </summary>
    public tk2dCamera GetTK2DCamera{
        get
        {
            if (this._camera == null)
            {
                // The lookup runs only while the field is null, so an Inspector-assigned camera is
                // kept and a missing one is searched for again on each access.
                this._camera = this.CacheGameObject.GetComponent<tk2dCamera>();
            }
            return this._camera;
        }
    }
	
	public float PPM
    {
        get
        {
            if (this.GetTK2DCamera != null)
            {
				return this.GetTK2DCamera.CameraSettings.orthographicPixelsPerMeter;
            }
            // Without a tk2dCamera the value falls back to 100 pixels per meter instead of reading
            // the settings.
            return 100f;
        }
    }

    /// <summary>
    /// FOV：カメラ値プロパティ
    /// </summary>
    public float FOV
    {
        get
        {
			return this.GetTK2DCamera.CameraSettings.fieldOfView;
        }
        set
        {
			this.GetTK2DCamera.CameraSettings.fieldOfView = value;
        }
    }
	
	/// <summary>
	/// 2Dカメラのズーム値
	/// </summary>
	/// <value>The zoom.</value>
	public float Zoom
	{
		get
        {
			return this.GetTK2DCamera.ZoomFactor;
        }
        set
        {
			this.GetTK2DCamera.ZoomFactor = value;
        }
	}
	
	/// <summary>
	/// カメラエフェクトのSwitch型スイッチ
	/// </summary>
	public void ImageEffectSwitch()
	{
	}
	
	/// <summary>
	/// ブルームパラメータセット
	/// </summary>
	/// <param name="threshold">Threshold.</param>
	/// <param name="intensity">Intensity.</param>
	/// <param name="softness">Softness.</param>
	public void SetBloomValue(float threshold, float intensity, float softness)
	{
	}
	
	/// <summary>
	/// ブルームパラメータセット
	/// </summary>
	/// <param name="threshold">Threshold.</param>
	public void SetBloomValue(float threshold)
	{
	}
	
	/// <summary>
	/// ブルームを初期値に戻す。
	/// </summary>
	public void BloomValueInit()
	{
	}
	
	/// <summary>
	/// FxProはってるカメラかおｋ
	/// </summary>
	/// <returns><c>true</c>, if fx pro use was ised, <c>false</c> otherwise.</returns>
	public bool IsFxProUse()
	{
		return false;
	}

    /// <summary>
    /// 全てのエフェクトを消す
    /// </summary>
    public void ImageEffectDisable()
    {
    }

    /// <summary>
    /// All three conversions use the tk2d ScreenCamera rather than looking up a Camera component
    /// directly.
    /// </summary>
    public Vector3 WorldToScreenPoint(Vector3 point)
    {
        return this.GetCamera.WorldToScreenPoint(point);
    }

    public Vector3 ScreenToWorldPoint(Vector3 point)
    {
        return this.GetCamera.ScreenToWorldPoint(point);
    }

    public Ray ScreenPointToRay(Vector3 point)
    {
        return this.GetCamera.ScreenPointToRay(point);
    }
}
