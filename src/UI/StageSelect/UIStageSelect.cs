/*
 * Builds the NGUI stage-select grid. Init makes one UIStageLevel per label, reusing baselevel for
 * the first and cloning it for the rest. It reads each stage's release and clear flags from the
 * PlayerPrefs keys stageN_release and stageN_clear and lays the entries out. Start runs Init
 * before the entry fade and may show an interstitial ad. Tapping an entry or Home leads to
 * IOnButton, which sets istap, fades the music and moves to the chosen scene with the fade lock
 * set.
 */
using System;
using System.Collections;
using UnityEngine;
using Malee;

namespace UI.StageSelect
{
    /// <summary>
    /// Concrete subclass of the generic ReorderableArray so Unity can serialize a list of
    /// UIStageLevel.
    /// </summary>
    [Serializable]
    public class UIStageLevelList : ReorderableArray<UIStageLevel>
    { }

    public class UIStageSelect : MonoBehaviour
    {
        [SerializeField]
        private UIStageLevel baselevel;

        [SerializeField, Reorderable]
        private StageExtension.StringList labels;

        private bool istap = false;

        // Use this for initialization
        private void Awake()
        {
            //もしリリースキー自体が無い場合はステージ1を解放済みにする
            if (PlayerPrefs.HasKey("stage1_release") == false)
            {
                PlayerPrefs.SetInt("stage1_release", 1);
            }
        }

        private IEnumerator Start()
        {
            AudioController.PlayMusic("op_end");

            if (!CameraFade.IsActive)
            {
                CameraFade.SetCameraActive(true);
            }

            yield return StartCoroutine(Init());

            // Without a lock this scene runs its own fade. With one, the lock is only cleared and
            // no fade is started here.
            if (!CameraFade.IsFadeLock)
            {
                yield return CameraFade.Start(CameraFade.Mode.Out, 0.5f);
            }
            else
            {
                CameraFade.IsFadeLock = false;
            }

            // Random.Range(0, 100) returns 0 to 99, so a rate of 30 shows the ad on about 30
            // percent of visits and a rate of 0 never shows it.
            if (AdInterstitial.Instance != null &&
                UnityEngine.Random.Range(0, 100) < Act.ActData.GetInt("stselect_showrate"))
            {
                AdInterstitial.Instance.StageSelectAdShow();
            }
        }

        private IEnumerator Init()
        {
            Color fontcolor = Color.white;
            ColorUtility.TryParseHtmlString("#4C2D1E", out fontcolor);

            UIGrid grid = baselevel.Parent.GetComponent<UIGrid>();

            for (int i = 0; i < labels.Length; i++)
            {
                UIStageLevel newlevel = null;

                // The first entry is baselevel itself. Clones share its parent, so all of them
                // land in the same grid.
                if (i == 0)
                {
                    newlevel = baselevel.GetComponent<UIStageLevel>();
                }
                else
                {
                    newlevel = NGUITools.AddChild(baselevel.Parent, baselevel.gameObject).GetComponent<UIStageLevel>();
                }

                newlevel.Index = i + 1;
                newlevel.OnButtonClick += OnButtonTap;

                // Keys are 1-based, so i = 0 reads stage1_release.
                string releasetag = PublicMethod.StringBuild("stage", i + 1, "_release");
                bool isrelease = PlayerPrefs.GetInt(releasetag, 0) == 1;
                newlevel.SetRelease(isrelease, labels[i]);

                if (newlevel.IsRelease)
                {
                    // Clear marks are read only for released stages; locked ones are always shown
                    // as not cleared.
                    newlevel.Selection = labels[i];
                    string clearstring = PublicMethod.StringBuild("stage", i + 1, "_clear");
                    newlevel.IsClear = PlayerPrefs.GetInt(clearstring, 0) == 1;
                }
                else
                {
                    newlevel.IsClear = false;
                }

                grid.AddChild(newlevel.Cache);
                // Yields once per entry, so building 10 entries spans 10 frames.
                yield return null;
            }

            if (grid != null)
            {
                // Lays out the grid once all entries have been added.
                grid.Reposition();
            }

            yield return null;
        }

        public void OnStage(int index)
        {
        }

        public void OnHome()
        {
            // istap is set inside IOnButton before its first yield, and StartCoroutine runs that
            // part synchronously, so a second tap in the same frame is already blocked.
            if (CameraFade.IsActive || istap) { return; }
            StartCoroutine(IOnButton("Home"));
        }

        public void OnButtonTap(int value)
        {
            if (CameraFade.IsActive || istap) { return; }
            // Example: value 3 gives Stage03. A name that SceneMerge.IsStage rejects sends the
            // player Home instead.
            string scenename = PublicMethod.StringBuild("Stage", value.ToString("d2"));
            scenename = SceneMerge.IsStage(scenename) ? scenename : "Home";

            StartCoroutine(IOnButton(scenename));
        }

        private IEnumerator IOnButton(string scenename)
        {
            AudioController.StopMusic(0.5f);
            istap = true;
            var audio = AudioController.Play("btn_move");
            // Falls back to 0.5 seconds when no clip played.
            yield return CoroutineCommon.Wait(audio != null ? audio.clipLength : 0.5f);

            CameraFade.IsFadeLock = true;
            yield return CameraFade.Trans(1f, scenename);
        }
    }
}
