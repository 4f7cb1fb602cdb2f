/*
 * Downloads hint text files from the server and keeps their entries as key/value strings. Init
 * stores the stage id and fetches each path in turn. Every downloaded text goes through the
 * Deserialize event, which Awake wires to DataDeserialize, and GetData reads the result, returning
 * None for absent keys. An entry loaded later replaces an earlier one with the same key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace EscapeSystem
{
    public class HintTextDL : MonoBehaviour
    {        
        protected int stageid = 0;
        protected Dictionary<string, string> datas = new Dictionary<string, string>();

        [SerializeField]
        protected List<string> splittags;

        public delegate void DeserializeProcess(string data);
        public event DeserializeProcess Deserialize;                

        void Awake()
        {
            this.Deserialize += DataDeserialize;         
        }

        public Coroutine Init(int _stageid, params string[] paths)
        {
            this.stageid = _stageid;            
            return TextDL(paths);
        }

        public string GetData(string subkey, int index)
        {
            var key = subkey;
            // A positive index selects the stage-suffixed key, e.g. subkey hint with stage id 3
            // reads hint_03; zero or less reads the bare subkey.
            if (index > 0)
            {
                //完全ランダムだとやばいから　ステージ番号がかぶらないように
                key = subkey + "_" + this.stageid.ToString("d2");
            }

            string data = "None";
            if (this.datas.ContainsKey(key))
            {
                data = this.datas[key].Replace("\r", string.Empty).TrimEnd('\n');
            }
            return  data;
        }

        public string GetData(string subkey)
        {
            // Passes the stage id as the index, so stage 0 reads the bare key.
            return GetData(subkey, this.stageid);
        }      
        

        public Coroutine TextDL(params string[] paths)
        {
            return this.StartCoroutine(_TextDL(paths));
        }

        IEnumerator _TextDL(params string[] paths)
        {
            for (int i = 0; i < paths.Length; i++)
            {
                // Each download finishes before the next starts, so files are merged in argument
                // order.
                yield return StartCoroutine(ITextDL(paths[i]));
            }
        }

        IEnumerator ITextDL(string path)
        {
            // Builds base URL + hint/ + path + .txt.
            string url = PublicMethod.StringBuild(ServerExamination.BaseURL, "hint/", path, ".txt");
            using (WWW www = new WWW(url))
            {
                yield return www;
                try
                {
                    if (www.isDone && string.IsNullOrEmpty(www.error))
                    {                        
                        // Exceptions during parsing are caught below and logged, so the remaining
                        // paths still download.
                        Deserialize(www.text);
                    }
                    else
                    {
                        Debug.LogWarningFormat("URL----->{0}\n{1}",url,www.error);
                    }
                }
                catch (System.Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }       

        /// <summary>
        /// Splits the text on the serialized split tags, skips empty pieces and ones starting with
        /// //, and splits each remaining piece on the full-width ＝. Line breaks are removed from
        /// the key, trailing newlines are trimmed from the value, and the literal 0x0A becomes a
        /// newline, so hint_01＝a0x0Ab stores a, newline, b under hint_01. A piece without ＝ is
        /// stored as None under hint_ plus the two-digit stage id.
        /// </summary>
        protected virtual void DataDeserialize(string dldata)
        {
            //文字数制限に引っかかるからデータを分割して行く
            string[] strs = dldata.Split(splittags.ToArray(), System.StringSplitOptions.RemoveEmptyEntries);
            //" 中にstrがあったらいらない "
            for (int i = 0; i < strs.Length; i++)
            {
                //最初に////ってあるのはいらないから
                if (strs[i].StartsWith("//"))
                {
                    continue;
                }

                //その他は取り出して入れていく
                
                var key = PublicMethod.StringBuild("hint_",this.stageid.ToString("d2"));
                var data = "None";

                //＝で区切る
                string[] data_str = strs[i].Split('＝');
                if (data_str != null && data_str.Length >= 2)
                {
                    key = data_str[0].Replace("\r", string.Empty).Replace("\n", string.Empty);
                    data = data_str[1].TrimEnd('\n');
                    data = data.Replace("0x0A", "\n");
                }

                if (!this.datas.ContainsKey(key))
                {
                    this.datas.Add(key, data);
                }
                else
                {
                    this.datas[key] = data;
                }                
            }

            DataDebugLog();
        }

        public void DataDebugLog()
        {
        }

        /// <summary>
        /// Same parsing, but a piece without ＝ goes under the key None and each entry is logged;
        /// only DataDeserialize is subscribed in Awake.
        /// </summary>
        void Lanlalor_DataDeserialize(string dldata)
        {
            //文字数制限に引っかかるからデータを分割して行く
            string[] strs = dldata.Split(splittags.ToArray(), System.StringSplitOptions.RemoveEmptyEntries);
            //" 中にstrがあったらいらない "
            for (int i = 0; i < strs.Length; i++)
            {
                //最初に////ってあるのはいらないから
                if (strs[i].StartsWith("//"))
                {
                    continue;
                }

                //その他は取り出して入れていく

                string key = "None";
                string data = "None";

                //＝で区切る
                string[] data_str = strs[i].Split('＝');
                if (data_str != null && data_str.Length >= 2)
                {
                    key = data_str[0] != null ? data_str[0] : "hint_01";
                    key = data_str[0].Replace("\r", string.Empty).Replace("\n", string.Empty);
                    data = data_str[1].TrimEnd('\n');
                    data = data.Replace("0x0A", "\n");
                }

                Debug.LogFormat("[{0}]---------->{1}", key, data);

                if (!this.datas.ContainsKey(key))
                {
                    this.datas.Add(key, data);
                }
                else
                {
                    this.datas[key] = data;
                }
            }

            DataDebugLog();
        }
    }
}
