using UnityEngine;

//EscapeSystem名前空間
namespace EscapeSystem
{
    /// <summary>
    /// BgObjGroupにまとめられて局所的な場所の背景の処理を行思うクラス
    /// 主に背景の有効化や必要な非同期処理を実行する
    /// </summary>
    [AddComponentMenu("EscapeSystem/Other/StageBackground")]
    public class StageBackground : GameExtention.BaseObject
    {

        /// <summary>
        /// Hidden from the Inspector but still serialized, because it is public.
        /// </summary>
        [HideInInspector]
        public bool parentcheck = false;
    }
}
