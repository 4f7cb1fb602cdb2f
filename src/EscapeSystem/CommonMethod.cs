/*
 * Routes tagged events to the room handler components on the same GameObject. Init initializes
 * each BaseBgMethod with the manager and indexes it by type name. SetEvent and ExecutionEvent then
 * find which handler lists the tag among its event tags and forward the call to it, logging when
 * none does. Init must therefore run before either of them, or every tag is reported as undefined.
 * EditorInit separately rebuilds the serialized list shown in the custom inspector.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace EscapeSystem
{
    public class CommonMethod : MonoBehaviour
    {
        [SerializeField]
        [HideInInspector]
        public List<EditorOption> editoroptions = new List<EditorOption>();

        //共通処理クラスを保存
        private Dictionary<string, BaseBgMethod> commonmethods = new Dictionary<string, BaseBgMethod>();

        //保存されてる共通処理クラス取得処理
        public void EditorInit()
        {
            editoroptions.Clear();

            //コンポーネントの中で共通処理クラスを継承してるクラスを取得
            GetComponents<BaseBgMethod>().ToList().
                ForEach(ibgcommon => {

                    var option = new EditorOption(ibgcommon);
                    // EditorOption does not override Equals, so Contains compares references and
                    // each freshly built option is added; GetComponents itself yields each
                    // component once.
                    if (!editoroptions.Contains(option))
                    {
                        editoroptions.Add(option);
                    }
                });
        }

        //初期化処理(BgMethodDataの中でも使われるから必要)
        public void Init(BaseGameManager manager)
        {
            GetComponents<BaseBgMethod>().ToList().
                ForEach(ibgcommon => {

                    ibgcommon.Init(manager); //初期化処理

                    // Keys are type names without the namespace, e.g. EscapeSystem.Room02Method
                    // becomes Room02Method. A second component of the same type still gets Init
                    // but is not registered.
                    var commonmethod_name = ibgcommon.GetType().ToString().Replace("EscapeSystem.", string.Empty);
                    if (!commonmethods.ContainsKey(commonmethod_name))
                    {
                        commonmethods.Add(commonmethod_name, ibgcommon);
                    }
                });
        }

        //イベント保存
        public void SetEvent(string eventtag,MethodEvent methodevent)
        {
            var bgmethod =  this.GetBgMethod(eventtag);
            if (bgmethod != null)
            {
                bgmethod.SetEvent(eventtag,methodevent);
            }
            else
            { 
                Debug.Log("[" + eventtag + "]が定義されてるクラスがないよ！！");
            }
        }

        //イベント保存オーバーロード
        public void SetEvent(Option option)
        {
            SetEvent(option.eventtag, option.methodevent);
        }

        //イベント保存オーバーロード
        public void SetEvent(List<Option> options)
        {
            for (int i = 0; i < options.Count; i++)
            {
                SetEvent(options[i].eventtag, options[i].methodevent);
            }
        }

        //イベント実行処理
        public void ExecutionEvent(string eventtag)
        {
            var bgmethod = this.GetBgMethod(eventtag);
            if (bgmethod != null)
            {
                bgmethod.ExecutionEvent(eventtag);
            }
            else
            {
                Debug.Log("[" + eventtag + "]が定義されてるクラスがないよ！！");
            }
        }

        //イベント実行オーバーロード処理
        public void ExecutionEvent(Option option) {
            ExecutionEvent(option.eventtag);
        }

        //共通処理クラスを取得
        private BaseBgMethod GetBgMethod(string eventtag)
        {
            // Returns the first registered handler whose serialized tags include this one.
            // Dictionary order is unspecified, so if two handlers list the same tag, which one is
            // chosen is not defined.
            foreach (var commonmethodkey in this.commonmethods.Keys)
            {
                var tagoption = commonmethods[commonmethodkey].GetEventTags.
                    Where(option =>  option.tag == eventtag).FirstOrDefault();
                
                if (tagoption != null)
                {
                    return commonmethods[commonmethodkey];
                }
            }
            return null;
        }

        //エディターで表示させる用のクラス
        [System.Serializable]
        public class EditorOption
        {
            public BaseBgMethod basebgmethod;

            public EditorOption(BaseBgMethod _basebgmethod)
            {
                basebgmethod= _basebgmethod;
                // ClassName matches the namespace-stripped keys built in Init.
                ClassName = basebgmethod.GetType().ToString().Replace("EscapeSystem.",string.Empty);
            }

            public string ClassName { get; private set; }
        }
    }
}
