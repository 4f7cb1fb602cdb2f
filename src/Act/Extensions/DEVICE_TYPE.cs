using UnityEngine;
namespace Act.Extensions
{
    /// <summary>
    /// デバイスの種類
    /// </summary>
    public enum DEVICE_TYPE
    {
        /// <summary>
        /// どのデバイスでも共通
        /// </summary>
        NONE,

        /// <summary>
        /// Android
        /// </summary>
        ANDROID,

        /// <summary>
        /// iOS
        /// </summary>
        IOS
    }
}
