using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;
using Act.Extensions;

namespace Act
{
    /// <summary>
    /// 汎用基盤データ
    /// </summary>
    public static class ActData
    {
        /// <summary>
        /// Loaded once by the static constructor; if the asset is missing, every call below throws
        /// on the null reference.
        /// </summary>
        private static ActDataAsset data;
        static ActData()
        {
            if (data == null)
                data = ActDataUtility.GetAssetData;
        }

        /// <summary>
        /// デバイス参照キーの有無
        /// </summary>
        /// <param name="key">基盤キー</param>
        /// <returns>true:あり false:なし</returns>
        public static bool HasKey(string key)
        {
            return data.HasKey(key);
        }

        /// <summary>
        /// データ取得
        /// </summary>
        /// <param name="key">基盤キー</param>
        /// <returns>値</returns>
        public static T Get<T>(string key)
        {
            return data.Convert<T>(key);
        }

        /// <summary>
        /// データ取得 [default有り]
        /// </summary>
        /// <param name="key">基盤キー</param>
        /// <param name="defaultvalue">キーがなかった場合の初期値</param>
        /// <returns>値</returns>
        /// <remarks>キーが存在しない場合はdefaultvalueを返します</remarks>
        public static T Get<T>(string key, T defaultvalue)
        {
            // A key present only for another device has no entry here, so it gives defaultvalue.
            if (data.GetData(key) != null)
            {
                return data.Convert<T>(key);
            }
            else
            {
                return defaultvalue;
            }
        }

        #region Bool
        /// <summary>
        /// データ取得 [bool]
        /// </summary>
        /// <param name="key">基盤キー</param>
        /// <returns>値</returns>
        public static bool GetBool(string key)
        {
            return Get<bool>(key);
        }
        /// <summary>
        /// データ取得 [bool default有り]
        /// </summary>
        /// <param name="key">基盤キー</param>
        /// <param name="defaultvalue">キーがなかった場合の初期値</param>
        /// <returns>値</returns>
        /// <remarks>キーが存在しない場合はdefaultvalueを返します</remarks>
        public static bool GetBool(string key, bool defaultvalue)
        {
            return Get<bool>(key, defaultvalue);
        }


        #endregion

        #region Int
        /// <summary>
        /// データ取得 [int]
        /// </summary>
        /// <param name="key">基盤キー</param>
        /// <returns>値</returns>
        public static int GetInt(string key)
        {
            return Get<int>(key);
        }


        /// <summary>
        /// データ取得 [int default有り]
        /// </summary>
        /// <param name="key">基盤キー</param>
        /// <param name="defaultvalue">キーがなかった場合の初期値</param>
        /// <returns>値</returns>
        /// <remarks>キーが存在しない場合はdefaultvalueを返します</remarks>
        public static int GetInt(string key, int defaultvalue)
        {
            return Get<int>(key, defaultvalue);
        }


        #endregion

        #region Float
        /// <summary>
        /// データ取得 [float]
        /// </summary>
        /// <param name="key">基盤キー</param>
        /// <returns>値</returns>
        public static float GetFloat(string key)
        {
            return Get<float>(key);
        }


        /// <summary>
        /// データ取得 [float default有り]
        /// </summary>
        /// <param name="key">基盤キー</param>
        /// <param name="defaultvalue">キーがなかった場合の初期値</param>
        /// <returns>値</returns>
        /// <remarks>キーが存在しない場合はdefaultvalueを返します</remarks>
        public static float GetFloat(string key, float defaultvalue)
        {
            return Get<float>(key, defaultvalue);
        }


        #endregion

        #region String
        /// <summary>
        /// データ取得 [string]
        /// </summary>
        /// <param name="key">基盤キー</param>
        /// <returns>値</returns>
        public static string GetString(string key)
        {
            return Get<string>(key);
        }
        /// <summary>
        /// データ取得 [string default有り]
        /// </summary>
        /// <param name="key">基盤キー</param>
        /// <param name="defaultvalue">キーがなかった場合の初期値</param>
        /// <returns>値</returns>
        /// <remarks>キーが存在しない場合はdefaultvalueを返します</remarks>
        public static string GetString(string key,string defaultvalue)
        {
            return Get<string>(key,defaultvalue);
        }

        #endregion

    }
    /// <summary>
    /// 基盤用データ
    /// </summary>
    [Serializable]
    public class Data
    {
        [SerializeField]
        private string key;

        [SerializeField]
        private string value;

        [SerializeField]
        private DEVICE_TYPE devicetype;

        [SerializeField]
        private LOAD_TYPE loadtype;

        [SerializeField]
        private bool isdelete;

        [SerializeField]
        private DATA_TYPE datatype;

        /// <summary>
        /// 基盤キー
        /// </summary>
        public string Key { get { return key; } }

        /// <summary>
        /// 基盤キーに設定されてる値
        /// </summary>
        public string Value { get { return value; } }
        
        /// <summary>
        /// デバイスタイプ
        /// </summary>
        public DEVICE_TYPE DeviceType { get { return devicetype; } }

        /// <summary>
        /// ロードタイプ
        /// </summary>
        public LOAD_TYPE LoadType { get { return loadtype; } }

        /// <summary>
        /// データタイプ
        /// </summary>
        public DATA_TYPE DataType { get { return datatype; } }

        /// <summary>
        /// 基盤 info
        /// </summary>
        public void SetValue(string newvalue)
        {
            this.value = newvalue;
        }

    }

    /// <summary>
    /// ActDataAssetData
    /// </summary>
    public class ActDataAsset : ScriptableObject
    {
        /// <summary>
        /// データを1度読んだか
        /// </summary>
        [SerializeField]
        private bool isconect;

        /// <summary>
        /// 基盤格納バッファ
        /// </summary>
        [SerializeField]
        private List<Data> datas;

        /// <summary>
        /// ActDataの取得
        /// </summary>
        public Data[] GetDatas { get { return datas.ToArray(); } }

        /// <summary>
        /// カント
        /// </summary>
        public int Count { get { return datas.Count; }}

        private void OnEnable()
        {
            this.hideFlags = HideFlags.HideInInspector;
        }

        /// <summary>
        /// 基盤キーの有無
        /// </summary>
        public bool HasKey(string key)
        {
            var result = false;
            // Compares keys only, ignoring device type; stops at the first match.
            for (int i = 0; i < datas.Count; i++)
            {
                result = datas[i].Key == key;
                if (result) break;
            }
            return result;
        }

        /// <summary>
        /// Returns default(T) for a missing key, a key with no Android or common entry, or a type
        /// other than bool, int, float or string.
        /// </summary>
        public T Convert<T>(string key)
        {
            var value = default(T);
            if (!HasKey(key))
                return value;

            var data = GetData(key);
            if (data == null)
                return value;

            // Each converter returns a boxed object, so the casts to T succeed only because T has
            // just been matched.
            if (typeof(T) == typeof(bool))
            {
                value = (T)ConvertBool(data.Value);
            }
            else if (typeof(T) == typeof(int))
            {

                value = (T)ConvertInt(data.Value);
            }
            else if (typeof(T) == typeof(float))
            {
                value = (T)ConvertFloat(data.Value);
            }
            else if (typeof(T) == typeof(string))
            {
                value = (T)ConvertString(data.Value);
            }
            return value;
        }


        /// <summary>
        /// The first entry with this key for Android or for all devices wins, so list order decides
        /// between the two.
        /// </summary>
        internal Data GetData(string key)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                if (datas[i].Key == key)
                {
                    if (datas[i].DeviceType == DEVICE_TYPE.ANDROID)
                    {
                        return datas[i];
                    }else if(datas[i].DeviceType == DEVICE_TYPE.NONE)
                    {
                        return datas[i];
                    }
                }
            }
            return null;
        }

        private object ConvertBool(string value)
        {
            var val = value.ToLower();
            // Case-insensitive; anything but "true" is false. A null value throws at ToLower.
            return val == "true" ? true : false;
        }

        private object ConvertInt(string value)
        {
            int val = 0;
            // An unparsable value silently becomes 0; parsing uses the current culture.
            int.TryParse(value, out val);
            return val;
        }

        private object ConvertFloat(string value)
        {
            float val = 0f;
            // Read with the invariant culture, so "1.5" is one and a half on every device.
            float.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out val);
            return val;
        }
        private object ConvertString(string value)
        {
            var val = value;
            return val;
        }
    }
}
