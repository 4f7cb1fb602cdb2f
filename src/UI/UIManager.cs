using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// ステージのUIのまとめ役：ツールバーとUIカメラを渡し、UI部品を初期化する
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        [SerializeField]
        private UIToolBar toolbar;

        [SerializeField]
        private UICamera uicamera;

        public UIToolBar ToolBar { get { return toolbar; } }

        public UICamera GetUICamera { get { return uicamera; } }

        /// <summary>
        /// Runs Init once on the tool bar and every UI part under this object, inactive ones
        /// included, then points the home and stage-select buttons of the tool bar and the menu
        /// at their scenes, and the menu's mail, tutorial and volume-panel close at the clear
        /// screen's mail, the tutorial and OptionHide. The tool bar goes first: it sets the
        /// background name that others read.
        /// </summary>
        public void Init(BaseGameManager _manager)
        {
            List<IUIObject> uiobjs = new List<IUIObject>(GetComponentsInChildren<IUIObject>(true));
            uiobjs.Remove(toolbar);
            uiobjs.Insert(0, toolbar);
            foreach (IUIObject obj in uiobjs)
            {
                obj.Init(_manager);
            }

            toolbar.Topbar.Home.SetEvent(() => SceneChange("Home"));
            toolbar.Topbar.Select.SetEvent(() => SceneChange("Select"));

            UIMenu menu = GetComponentInChildren<UIMenu>(true);
            if (menu != null)
            {
                menu.SetHomeEvent(() => SceneChange("Home"));
                menu.SetSelectEvent(() => SceneChange("Select"));

                UIStageClear clear = GetComponentInChildren<UIStageClear>(true);
                if (clear != null)
                    menu.SetMailEvent(clear.OnMail);

                UITutorial tutorial = GetComponentInChildren<UITutorial>(true);
                if (tutorial != null)
                    menu.OnTutorial += tutorial.Show;

                // The volume panel outlives its scene: the earlier scene's menu is let go first.
                UGUISoundVolume volume = Singleton<UGUISoundVolume>.Instance;
                if (volume != null)
                {
                    volume.EventInit();
                    volume.OnHide += menu.OptionHide;
                }
            }
        }

        private void SceneChange(string scenename)
        {
            // Ignored during a fade, so a second tap cannot start a second scene change.
            if (CameraFade.IsActive) return;
            CoroutineCommon.Start(ISceneChange(scenename));
        }

        private IEnumerator ISceneChange(string scenename)
        {
            AudioController.StopMusic(0.5f);
            // The lock tells the next scene to wait for this fade instead of starting its own.
            CameraFade.IsFadeLock = true;
            yield return CameraFade.Trans(0.5f, scenename);
        }
    }
}
