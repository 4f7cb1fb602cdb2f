/*
 * Toolbar with a top bar that shows the location name and a bottom bar with left and right arrows.
 * bgcounts holds the Min, Max and Now background IDs taken from the manager's background object.
 * An arrow press runs that arrow's callback, steps Now, and then notifies OnBgMove and
 * bgmove_delegate. In Loop mode Now wraps around, and in None mode it is clamped. MovedLocation
 * rereads all three IDs. Init adds the keys with Dictionary.Add, so it must run exactly once,
 * before any arrow or location call.
 */
using System.Linq;
using EscapeSystem;

namespace UI
{
    public class UIToolBar : GameExtention.BaseObject, IUIObject
    {
        private BaseGameManager      manager;

        [UnityEngine.SerializeField]
        private UITopbar             topbar;

        public UITopbar              Topbar { get{return topbar;} }

        [UnityEngine.SerializeField]
        private UIBottombar          bottombar;
        public UIBottombar           Bottombar { get{return bottombar;} }

        /// <summary>
        /// Receives Now after an arrow step in any mode other than None.
        /// </summary>
        public delegate void BgMove(int nowbgid);
        public BgMove OnBgMove          { get; set; }

        [UnityEngine.SerializeField]
        private ArrowActionType      arrowactiontype = ArrowActionType.Loop;
        public ArrowActionType       GetArrowActionType { get{return arrowactiontype;} }

        /// <summary>
        /// Single slot set by SetBgMoveDelegate. It receives the background name after an arrow
        /// step.
        /// </summary>
        public delegate void BgMoveDelegate(string bgtag);
        private BgMoveDelegate       bgmove_delegate = null;


        //左右移動用の例外的な処理を行う背景の情報群を保管する辞書
        private System.Collections.Generic.Dictionary<string, int>
                                     bgcounts = new System.Collections.Generic.Dictionary<string, int>();

        [UnityEngine.SerializeField]
        private System.Collections.Generic.List<UI2DSprite>   bgfaders;

        /// <summary>
        /// Reads the bounds, then makes sure at least one group is active before reading Now. It
        /// then sets the bar heights, shows the current location tag, and sets the arrows.
        /// </summary>
        public void Init(BaseGameManager _manager)
        {
            manager = _manager;
            //各処理の前後を取得
            bgcounts.Add("Min", manager.GetBgObj.GetLocationMinID());
            bgcounts.Add("Max", manager.GetBgObj.GetLocationMaxID());

            //アクティブになっているstageobjの取得
            var bgobjs = manager.GetBgObj.GroupList;
            // When no group is active, group 0 is activated.
            if (bgobjs.Count(bgobj => bgobj.CacheGameObject.activeSelf) == 0)
                bgobjs[0].CacheGameObject.SetActive(true);

            //今の場所の取得
            bgcounts.Add("Now", manager.GetBgObj.NowStageID());

            AddToolbarHeight();
            
            //UITopbarのbg名の取得場所選択
            var name = manager.GetBgObj.GetStageTag(bgcounts["Now"]);
            topbar.Init(name);

            bottombar.Init();

            BottombarActiveSwitch();

            // The faders are re-anchored after the bar heights have been set.
            for(int i = 0; i < bgfaders.Count; i++)
                bgfaders[i].UpdateAnchors();
        }

        public void BgFadersActive(bool value)
        {
            for(int i = 0; i < bgfaders.Count; i++)
                bgfaders[i].enabled = value;
        }

        //ステージごとに使われたいるUIBar高さの設定--------->>>
        private void ToolbarHeightChange()
        {
            // The top value is negated and the bottom value is used as it is. For example,
            // tool_top 100 gives -100.
            topbar.AnchorHeight   = -Act.ActData.GetFloat("tool_top");
            bottombar.AnchorHeight = Act.ActData.GetFloat("tool_bottom");
        }
        private void AddToolbarHeight()
        {
            ToolbarHeightChange();
        }
        /// <summary>
        /// Only reapplies the bar heights. bgcounts is not touched.
        /// </summary>
        public void Init() { AddToolbarHeight(); }
        //------------------------------------------------------<<<
        
        //arrows.left,arrows.rightのアクティブ切替------------------->>>
        public void BottombarActiveSwitch()
        {
            // In None mode, an arrow is shown only where a step is possible. For example, with Min
            // 0, Max 3 and Now 0, left is hidden and right is shown. Loop shows both arrows. Any
            // other type changes nothing.
            if(arrowactiontype == ArrowActionType.None)
            {
                bool Lmove = bgcounts["Now"] > bgcounts["Min"];
                bool Rmove = bgcounts["Now"] < bgcounts["Max"];
                bottombar.IsArrowActive(UIBottombar.ArrowType.Left, Lmove);
                bottombar.IsArrowActive(UIBottombar.ArrowType.Right, Rmove);
            }
            else if(arrowactiontype == ArrowActionType.Loop)
            {
                bottombar.IsArrowActive(UIBottombar.ArrowType.All, true);
            }
        }
        //<<<----------------------------
        
        public void MovedLocation(string locationtag)
        {
            // Rereads all three IDs from the background object and refreshes the arrows.
            bgcounts["Min"] = manager.GetBgObj.GetLocationMinID();
            bgcounts["Max"] = manager.GetBgObj.GetLocationMaxID();
            bgcounts["Now"] = manager.GetBgObj.NowStageID();
            
            BottombarActiveSwitch();
        }

        public void IsToolBarActive(ToolBarType type, bool isactive)
        {
            // The two checks are independent, so a type that has both flags affects both bars.
            if(type.HasFlag(ToolBarType.Top))
            {
                topbar.IsActive = isactive;
            }

            if(type.HasFlag(ToolBarType.Bottom))
            {
                bottombar.IsActive = isactive;
            }
        }

        public void IsToolBarCollActive(ToolBarType type, bool isactive)
        {
            if(type.HasFlag(ToolBarType.Top))
            {
                topbar.IsCollActive(isactive);
            }

            if(type.HasFlag(ToolBarType.Bottom))
            {
                bottombar.IsCollActive(isactive);
            }
        }
        
        ////uitoolbar_homeのコールバック
        public void OnHome()
        {
            // Runs the callback stored on the top bar's Home button.
            topbar.Home.EventExecute();
        }

        ////uitoolbar_homeのコールバック
        public void OnSelect()
        {
            topbar.Select.EventExecute();
        }

        //UI_Main_ArrowLeftのコールバック
        public void OnArrow(UnityEngine.Transform arrowobj)
        {
            // Presses are ignored while a camera fade is running.
            if(CameraFade.IsActive)
                return;

            //どちらの矢印が押されたか
            if(arrowobj == bottombar.LeftArrow.CachedTransform)
            {
                // Outside None mode, the callback gets the tag of the location before the step,
                // and then Now moves. In None mode, the callback gets GetBgTag and Now is not
                // changed here.
                if(arrowactiontype != ArrowActionType.None)
                {
                    string groupname = manager.GetBgObj.GetStageTag(bgcounts["Now"]);
                    bottombar.LeftArrow.EventExecute(groupname);
                    ArrowAction(false);
                }
                else
                {
                    bottombar.LeftArrow.EventExecute(manager.GetBgObj.GetBgTag);
                }
            }
            else if(arrowobj == bottombar.RightArrow.CachedTransform)
            {
                if(arrowactiontype != ArrowActionType.None)
                {
                    string groupname = manager.GetBgObj.GetStageTag(bgcounts["Now"]);
                    bottombar.RightArrow.EventExecute(groupname);
                    ArrowAction(true);
                }
                else
                {
                    bottombar.RightArrow.EventExecute(manager.GetBgObj.GetBgTag);
                }
            }

            // Listeners are notified only outside None mode, after Now has moved.
            if(arrowactiontype != ArrowActionType.None)
            {
                if(OnBgMove != null)
                {
                    OnBgMove(bgcounts["Now"]);
                }

                if(bgmove_delegate != null)
                    bgmove_delegate(manager.GetBgObj.GetBgName);
            }
        }

        public void SetBgMoveDelegate(BgMoveDelegate callback)
        {
            bgmove_delegate = callback;
        }

        //UI_Main_UpCloseのコールバック
        public void OnUpClose()
        {
            if (SingletonMonoBehaviour<AudioController>.Instance != null)
            {
                AudioController.Play("btn_close");
            }
            // The close sound plays before the stored UpClose callback runs.
            bottombar.UpClose.EventExecute();
        }


        //Arrowを押して場所を行き来する時に、左右ボタンの切り分けを扱う
        private void ArrowAction(bool normal)
        {
            // normal means the right arrow, which adds 1. In Loop mode with Min 0 and Max 3, a
            // right press at Now 3 gives 4 and wraps to 0, and a left press at 0 gives -1 and
            // wraps to 3.
            if(normal)  ++bgcounts["Now"];
            else        --bgcounts["Now"];

            if(arrowactiontype == ArrowActionType.None)
            {
                // In None mode, the arrow pointing back is shown again. If the step reached a
                // bound, Now is clamped to it and the arrow pointing past it is hidden. For
                // example, with Max 3 and Now 2, a right press gives 3 and hides the right arrow.
                var move = (normal)?  UIBottombar.ArrowType.Left : UIBottombar.ArrowType.Right;
                var close= (normal)? UIBottombar.ArrowType.Right : UIBottombar.ArrowType.Left;
                bottombar.IsArrowActive(move, true);
                              
                if(normal)
                {
                    if(bgcounts["Now"] >= bgcounts["Max"])
                    {
                        bgcounts["Now"] = bgcounts["Max"];
                        bottombar.IsArrowActive(close, false);
                    }
                }
                else
                {
                    if(bgcounts["Now"] <= bgcounts["Min"])
                    {
                        bgcounts["Now"] = bgcounts["Min"];
                        bottombar.IsArrowActive(close, false);
                    }
                }
            }
            else if(arrowactiontype == ArrowActionType.Loop)
            {
                if(normal)
                {
                    if(bgcounts["Now"] > bgcounts["Max"])
                    {
                        bgcounts["Now"] = bgcounts["Min"];
                    }
                }
                else
                {
                    if(bgcounts["Now"] < bgcounts["Min"])
                    {
                        bgcounts["Now"] = bgcounts["Max"];
                    }
                }
            }
        }

        public void JoyStickActive(bool isactive)
        {
        }


        //背景の上げ下げに関わるトグルUIの処理-------------->>>
        public void SetBgUpActive(bool isactive)
        {
            // Passes false as the color flag. ButtonObj.SetActive also switches the button's
            // collider.
            Bottombar.BgUpClose.SetActive(false, isactive);
        }
        
        public void OnBgUpClose()
        {
            if (SingletonMonoBehaviour<AudioController>.Instance != null)
            {
                AudioController.Play("btn_close");
            }

            Bottombar.BgUpClose.EventExecute();
        }
        
        public void SetBgUpCloseEvent(EventDelegate.Callback callback)
        {
            // Replaces any earlier callback on that button.
            Bottombar.BgUpClose.SetEvent(callback);
        }
        //<<<---------------------------------------


        public void SetLocation(string bgname)
        {
            // Writes the given name to the top bar. The overload without a name uses the tag for
            // Now.
            topbar.BgTagLabel = bgname;
        }

        public void SetLocation()
        {
            SetLocation( manager.GetBgObj.GetStageTag(bgcounts["Now"]));
        }
    }
}
