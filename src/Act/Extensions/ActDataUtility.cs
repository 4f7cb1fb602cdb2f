/*
 * Loads the shared setting asset from Resources on first request and keeps it in a static field.
 */
using UnityEngine;

namespace Act.Extensions
{
    /// <summary>
    /// Actパッケージの設定クラス
    /// </summary>
    public class ActDataUtility
    {
        /// <summary>
        /// ActDataAsset
        /// </summary>
        private static ActDataAsset assetdata;

        /// <summary>
        /// ActDataAssetの取得
        /// </summary>
        public static ActDataAsset GetAssetData
        {
            get
            {
                return LoadAsset();
            }
        }

        /// <summary>
        /// Actパッケージの汎用データを読み込む
        /// </summary>
        private static ActDataAsset LoadAsset()
        {
            // Only a null cache triggers Resources.Load, so a missing asset is retried on each
            // access and null is returned meanwhile.
            if (assetdata == null)
                assetdata = Resources.Load<ActDataAsset>("Data/ActDataAsset");

            return assetdata;
        }
    }
}
