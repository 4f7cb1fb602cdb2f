using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EscapeSystem;

namespace UI
{
    /// <summary>
    /// Dialogue window: shows the lines of one call tag of the text data one tap at a time (name,
    /// face and text) and closes after the last.
    /// </summary>
    public class UITextWindow : MonoBehaviour
    {
        /// <summary>
        /// Loaded from Resources/Data/TextDataAsset when not assigned in the scene.
        /// </summary>
        [SerializeField]
        private TextDataAsset textdata;

        [SerializeField]
        private GameObject body;                //ウィンドウ本体

        [SerializeField]
        private UILabel namelabel;              //名前

        [SerializeField]
        private UILabel textlabel;              //文章

        [SerializeField]
        private UI2DSprite face;                //キャラの顔

        private List<TextDataAsset.DataObj> lines;
        private int lineindex;

        public bool IsActive
        {
            get { return body.activeSelf; }
            private set { body.SetActive(value); }
        }

        public void Init()
        {
            if (textdata == null)
            {
                textdata = Resources.Load<TextDataAsset>("Data/TextDataAsset");
            }
            IsActive = false;
        }

        /// <summary>
        /// Shows the first line of the block. A block the text data lacks is only logged, and the
        /// window stays as it was.
        /// </summary>
        public void Show(string leveltag, string calltag)
        {
            TextDataAsset.TextData data = textdata.GetTextData(leveltag, calltag);
            if (data == null || data.dataobjs.Count == 0)
            {
                Debug.LogWarningFormat("{0}に{1}のテキストはありません！！", leveltag, calltag);
                return;
            }

            Show(data.dataobjs);
        }

        /// <summary>
        /// Shows one plain line, with no name or face (the menu's hint and answer).
        /// </summary>
        public void Show(string text)
        {
            Show(new List<TextDataAsset.DataObj> { new TextDataAsset.DataObj { text = text } });
        }

        private void Show(List<TextDataAsset.DataObj> _lines)
        {
            lines = _lines;
            lineindex = 0;
            IsActive = true;
            LineShow();
        }

        /// <summary>
        /// ゲーム外（オープニング・エンディング）の文章表示: shows the lines and ends once the window
        /// is closed. The stages' event lines (BaseGameManager.TextWindowEventShow) wait on it too.
        /// </summary>
        public IEnumerator OnGameOutShow(string leveltag, string calltag)
        {
            Show(leveltag, calltag);
            while (IsActive)
            {
                yield return null;
            }
        }

        //ウィンドウをタップした時：次の行へ、最後の行なら閉じる
        public void OnTap()
        {
            if (!IsActive) return;

            lineindex++;
            if (lineindex < lines.Count)
            {
                LineShow();
            }
            else
            {
                AudioController.Play("btn_close");
                OnClose_NoSound();
            }
        }

        public void OnClose_NoSound()
        {
            IsActive = false;
            lines = null;
        }

        private void LineShow()
        {
            TextDataAsset.DataObj line = lines[lineindex];
            namelabel.text = line.charaname;
            textlabel.text = line.text;

            // The face is shown only while the character switch is on; a line with no face tag
            // uses the character's base sprite, and narration (no character) shows none.
            Sprite sprite = null;
            if (!string.IsNullOrEmpty(line.charatag))
            {
                sprite = string.IsNullOrEmpty(line.facetag) ?
                    textdata.GetCharaSprite(line.charatag) : textdata.GetCharaSprite(line.charatag, line.facetag);
            }
            face.sprite2D = sprite;
            face.enabled = CharaSwitch.IsChara && sprite != null;
        }
    }
}
