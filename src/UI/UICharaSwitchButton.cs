/*
 * Keeps a persistent on/off character setting and a toggle button for it. CharaSwitch loads the
 * flag from PlayerPrefs before the first scene loads (default on), and Change flips and saves it.
 * The button's Init sets the slider tween and tint to match the current flag. OnSwitch plays the
 * tween, flips the flag, retints, closes any open text window and raises buttonevent.
 */
using EscapeSystem;
using System;
using UnityEngine;

namespace UI
{
    public class CharaSwitch
    {
        public static bool IsChara { get; private set; }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void Init()
        {
            IsChara = PlayerPrefs.GetInt("ischara", 1) == 1;
        }

        public static void Change()
        {
            IsChara = !IsChara;
            // Saved as 1 for on and 0 for off.
            PlayerPrefs.SetInt("ischara", !IsChara ? 0 : 1);
        }
    }

    public class UICharaSwitchButton : MonoBehaviour, IUIObject
    {
        [SerializeField] private TweenPosition sliderbutton;
        [SerializeField] private NGUIChildColor charaswitch;

        public event Action buttonevent;
        private bool isswitch;

        private BaseGameManager manager;
        private Vector3 from_point;
        private Vector3 to_point;
        private float duration;

        public void Init(BaseGameManager _manager)
        {
            manager = _manager;
            if (sliderbutton != null)
            {
                from_point = sliderbutton.from;
                to_point = sliderbutton.to;
                duration = sliderbutton.duration;
                // When the setting is off, from and to are swapped and the knob is placed at the
                // old end point with the tween disabled. A forward play then moves it back toward
                // the on position.
                if (!CharaSwitch.IsChara)
                {
                    sliderbutton.ResetToBeginning();
                    sliderbutton.from = to_point;
                    sliderbutton.to = from_point;
                    sliderbutton.duration = duration;
                    sliderbutton.enabled = false;
                    sliderbutton.cachedTransform.localPosition = to_point;
                }
            }


            if (charaswitch != null)
            {
                // White means on and gray means off.
                charaswitch.SetColor(CharaSwitch.IsChara ?
                    Color.white : Color.gray);
            }
        }


        //スライダーが動くアニメーション
        public void OnSwitch()
        {
            AudioController.Play("btn");

            // isswitch starts false, so the first press plays the tween forward. Because of Init's
            // swap, forward moves toward the opposite state either way.
            isswitch = !isswitch;
            if (sliderbutton != null)
            {
                sliderbutton.Play(isswitch);
            }

            CharaSwitch.Change();

            if (charaswitch != null)
            {
                charaswitch.SetColor(CharaSwitch.IsChara ? Color.white : Color.gray);
            }

            if (manager.GetTextWindow != null)
            {
                if (manager.GetTextWindow.IsActive)
                {
                    manager.GetTextWindow.OnClose_NoSound();
                }
            }

            //ボタンが押された時の処理
            if (buttonevent != null)
                buttonevent();
        }

        //切り替わった後に処理
        public void SliderTweenFinish()
        {
        }
    }
}
