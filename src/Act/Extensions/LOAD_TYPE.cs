using UnityEngine;

namespace Act.Extensions
{
    /// <summary>
    /// ロードタイミング
    /// </summary>
    public enum LOAD_TYPE
    {
        /// <summary>
        /// 自動 起動時に処理されるもの
        /// </summary>
        Auto,

        /// <summary>
        /// 手動 任意のタイミング
        /// </summary>
        Manual
    }
}
