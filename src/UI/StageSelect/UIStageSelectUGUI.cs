/*
 * uGUI version of stage select that configures UIStageLevelUGUI buttons from the serialized list
 * instead of building them. Init numbers each button by its list position, applies stageN_release
 * and stageN_clear from PlayerPrefs and subscribes OnStage. Start then fades in unless a fade lock
 * is pending and may show an interstitial ad. An accepted tap sets istap and the fade lock and
 * transitions without waiting for the button sound.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using Malee;

namespace UI.StageSelect
{
    /// <summary>
    /// Concrete subclass so Unity can serialize the reorderable list of buttons.
    /// </summary>
    [System.Serializable]
    public class UIStageLevelUGUIList : ReorderableArray<UIStageLevelUGUI>
    { }

    public class UIStageSelectUGUI : MonoBehaviour
    {
        [Reorderable, SerializeField]
        private UIStageLevelUGUIList buttons;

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
            if (!CameraFade.IsActive)
            {
                CameraFade.SetCameraActive(true);
            }

            yield return StartCoroutine(Init());

            if (!CameraFade.IsFadeLock)
            {
                yield return CameraFade.Start(CameraFade.Mode.Out, 0.5f);
            }
            else
            {
                CameraFade.IsFadeLock = false;
            }

            // The ad rate defaults to 50, so about half of visits show the ad when the setting is
            // absent.
            if (AdInterstitial.Instance != null &&
                UnityEngine.Random.Range(0, 100) < Act.ActData.GetInt("stselect_showrate", 50))
            {
                AdInterstitial.Instance.StageSelectAdShow();
            }
        }

        private IEnumerator Init()
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                // Null slots are skipped but still use up a number, so the button after a gap
                // keeps its list position plus one.
                if (buttons[i] == null) { continue; }

                string releasetag = PublicMethod.StringBuild("stage", i + 1, "_release");
                string cleartag = PublicMethod.StringBuild("stage", i + 1, "_clear");

                bool isrelease = PlayerPrefs.GetInt(releasetag, 0) == 1;
                bool isclear = PlayerPrefs.GetInt(cleartag, 0) == 1;

                buttons[i].Index = i + 1;
                buttons[i].IsRelease = isrelease;
                buttons[i].IsClear = isclear;
                // Init runs once per Start, so each button gets this handler once.
                buttons[i].OnLevelClick += OnStage;
            }

            yield return null;
        }

        public void OnStage(UIStageLevelUGUI button)
        {
            // Locked buttons are ignored here as well as being drawn as locked.
            if (CameraFade.IsActive || istap || !button.IsRelease) { return; }

            AdInterstitial.IsExclusion = false;
            string scenename = PublicMethod.StringBuild("Stage", button.Index.ToString("d2"));
            StartCoroutine(IOnButton(scenename));
        }

        public void OnHome()
        {
            if (CameraFade.IsActive || istap) { return; }
            AdInterstitial.IsExclusion = false;
            AdInterstitial.IsExclusion = false;
            StartCoroutine(IOnButton("Home"));
        }

        private IEnumerator IOnButton(string scenename)
        {
            AudioController.StopMusic(0.5f);
            istap = true;
            // The sound is chosen by destination, and the transition starts at once.
            var audio = AudioController.Play(scenename == "Home" ? "btn" : "get");

            CameraFade.IsFadeLock = true;
            yield return CameraFade.Trans(1f, scenename);
        }
    }
}
