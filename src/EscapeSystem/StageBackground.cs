/*
 * Marks one piece of a local background and caches its own GameObject and Transform on first
 * access, so repeated lookups reuse the stored references; Name reads through the cached
 * Transform.
 */
using UnityEngine;

//EscapeSystem名前空間
namespace EscapeSystem
{
    /// <summary>
    /// BgObjGroupにまとめられて局所的な場所の背景の処理を行思うクラス
    /// 主に背景の有効化や必要な非同期処理を実行する
    /// </summary>
    [AddComponentMenu("EscapeSystem/Other/StageBackground")]
    public class StageBackground : MonoBehaviour
    {

        [HideInInspector]
        public bool parentcheck = false;

        GameObject _cachegameobject = null;
        Transform _cachetransform = null;

        /// <summary>
        /// このオブジェクトのGameOjbect
        /// </summary>
        public GameObject CacheGameObject
        {
            get
            {
                // Filled from base.gameObject on the first read; later reads return the stored
                // reference.
                if (this._cachegameobject == null)
                {
                    this._cachegameobject = base.gameObject;
                }
                return this._cachegameobject;
            }
        }

        /// <summary>
        /// このオブジェクトのTransform
        /// </summary>
        public Transform CacheTransform
        {
            get
            {
                if (this._cachetransform == null)
                {
                    this._cachetransform = base.transform;
                }
                return this._cachetransform;
            }
        }

        /// <summary>
        /// このオブジェクトの名前
        /// </summary>
        public string Name
        {
            get
            {
                // Reads the name through the cached Transform, so renaming the object is reflected
                // immediately.
                return CacheTransform.name;
            }
        }
    }
}
