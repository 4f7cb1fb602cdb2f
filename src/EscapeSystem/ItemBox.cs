/*
 * One slot in the item bar: it shows an item sprite, runs a tap cycle on it and reports selection
 * changes. Init must run first with the item manager and close-up screen, since OnItem and
 * MakePixel use both. SetItem fills the slot, OnItem advances the cycle, and ItemUsed or
 * ItemTempUsed empty it. Selection is mirrored into Session under the item's close-up tag and
 * announced through OnItemSelected, with the tag when selected and an empty string otherwise.
 */
using UnityEngine;
using GameExtention;

namespace EscapeSystem
{
    public class ItemBox : BaseObject
    {
        public delegate void ItemUpDelegate(string itemuptag);

        [SerializeField]
        private UISprite item;

        [SerializeField]
        private GameObject active_frame;

        public bool IsItem { get; private set; }

        private System.Action<string> OnItemSelectedEvent;

        public event System.Action<string> OnItemSelected
        {
            add { this.OnItemSelectedEvent = this.OnItemSelectedEvent + value; }
            remove { this.OnItemSelectedEvent = this.OnItemSelectedEvent - value; }
        }

        private Color initcolor;

        public string ItemName
        {
            get
            {
                return this.item != null ? this.item.spriteName : string.Empty;
            }
        }

        ItemManager itemmanager;
        UpScreenManager upscreen;

        public bool IsActiveFrame
        {
            get
            {
                return active_frame.activeSelf;
            }
            set
            {
                active_frame.SetActive(value);
            }
        }

        public string ItemUpobjTag
        {
            get;
            private set;
        }

        public int TapCount
        {
            get;
            private set;
        }

        Vector2 itemsize;

        public void Init(ItemManager _manager,UpScreenManager _upscreen)
        {
            itemmanager = _manager;
            upscreen = _upscreen;
            ActiveSprite = this.active_frame.GetComponent<UI2DSprite>();            
            itemsize = itemmanager.GetItemSize;
            // Without a BoxCollider2D on the object, IsColl2D reads false and ignores assignments.
            coll2d = this.CacheGameObject.GetComponent<BoxCollider2D>();
            ValueInit();
        }

        BoxCollider2D coll2d;

        public bool IsColl2D {
            get
            {
                return (coll2d != null && coll2d.enabled); 
            }
            set
            {
                if(coll2d != null)
                {
                    coll2d.enabled = value;
                }
            }
        }

        ItemUpDelegate itemup_event;

        public void SetUpEvent(ItemUpDelegate _event)
        {
            itemup_event = _event;
        }

        public UI2DSprite ActiveSprite
        {
            get; private set;
        }

        /// <summary>
        /// Resets the cycle: tap count goes to 0, the frame is hidden, the Session flag under a
        /// non-empty close-up tag is cleared, and listeners are sent an empty string.
        /// </summary>
        private void ValueInit()
        {
            this.TapCount = 0;
            this.IsActiveFrame = false;
            if (!string.IsNullOrEmpty(this.ItemUpobjTag))
            {
                Session.SetBool(this.ItemUpobjTag, this.IsActiveFrame);
            }

            if (this.OnItemSelectedEvent != null)
            {
                this.OnItemSelectedEvent(string.Empty);
            }
        }

        public void OnItem()
        {
            // Taps on an empty slot, or on the item whose close-up is already showing, are
            // ignored.
            if (!this.IsItem || this.upscreen.GetUpObjTag == this.ItemUpobjTag)
            {
                return;
            }

            this.itemmanager.ItemBoxCheck(this);
            this.TapCount++;

            // The first tap highlights the slot and plays a sound, the second opens the close-up,
            // and the third resets the count to 0 through ItemUsedToFrame, so a fourth tap starts
            // over at 1.
            if (this.TapCount == 1)
            {
                this.IsActiveFrame = true;
                AudioController.Play("item_select");
            }
            else if (this.TapCount == 2)
            {                
                // Active scene IDs up to 7 use this slot's UpScreenManager; later scenes go
                // through the BaseGameManager singleton's stage behaviour, which is skipped when
                // none exists.
                if (SceneMerge.GetActiveSceneID() <= 7)
                {
                    this.upscreen.Show(this.ItemUpobjTag, this.itemmanager.IsPrevShow);
                }
                else
                {
                    if (Singleton<BaseGameManager>.Instance != null)
                    {
                        Singleton<BaseGameManager>.Instance.stagebehavior.OnBgUpShow(this.ItemUpobjTag);
                    }
                }

                if (this.itemup_event != null)
                {
                    this.itemup_event(this.ItemUpobjTag);
                }
            }
            else if (this.TapCount == 3)
            {
                this.ItemUsedToFrame();
            }
            
            if (this.OnItemSelectedEvent != null)
            {
                // Sends the tag while the frame is active, else an empty string; after the third
                // tap ValueInit has already hidden the frame.
                OnItemSelectedEvent(!this.IsActiveFrame == true ? string.Empty : this.ItemUpobjTag);
            }

            Session.SetBool(this.ItemUpobjTag, this.IsActiveFrame);
        }

        /// <summary>
        /// The sound plays and the close-up tag is stored before the name is checked. An empty or
        /// unknown name only logs a warning, leaving the sprite and IsItem unchanged.
        /// </summary>
        public void SetItem(string itemname, string upobjtag, bool getsound = true)
        {
            if (getsound)
            {
                //アイテム取得音
                if (SingletonMonoBehaviour<AudioController>.Instance != null)
                {
                    AudioController.Play("get");
                }
            }

            this.ItemUpobjTag = upobjtag;            

            if (!string.IsNullOrEmpty(itemname))
            {
                if (this.item.atlas.GetSprite(itemname) != null)
                {
                    this.item.spriteName = itemname;                    
                    this.MakePixel();

                    this.item.enabled = true;
                    this.IsItem = true;
                }
                else
                {
                    Debug.LogWarning("アイテム[" +  itemname + "]がないよ！" );
                }
            }else
            {
                Debug.LogWarning("名前が空だよ！");
            }
        }

        /// <summary>
        /// OFF leaves the sprite alone. Any other type snaps it to native size, and ON then fits
        /// the longer side to the manager's item size with aspect locked, e.g. a 200x100 sprite
        /// with item size 80x80 ends up 80x40.
        /// </summary>
        void MakePixel()
        {
            if (this.itemmanager.GetResizeType == ItemManager.ResizeType.OFF) return;

            this.item.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            this.item.MakePixelPerfect();

            if (this.itemmanager.GetResizeType == ItemManager.ResizeType.ON)
            {
                //縦横どっちを優先するか
                if (this.item.width > this.item.height)
                {
                    this.item.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                    this.item.width = (int)itemsize.x;
                }
                else
                {
                    this.item.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                    this.item.height = (int)itemsize.y;
                }
            }
        }

        public void ItemChange(string itemname)
        {     
            // Swaps the sprite silently while keeping the current close-up tag.
            this.SetItem(itemname, this.ItemUpobjTag, false);
        }

        /// <summary>
        /// Selects the slot as if tapped once, so the next OnItem tap opens the close-up; it writes
        /// no Session flag.
        /// </summary>
        public void ItemSelect()
        {
            if (this.item == null) return;

            itemmanager.ItemBoxCheck(this);

            if (this.OnItemSelectedEvent != null)
            {
                this.OnItemSelectedEvent(this.ItemUpobjTag);
            }

            this.TapCount = 1;
            this.IsActiveFrame = true;
        }

        public void ItemUsed()
        {
            if (this.item == null) return;
            // ValueInit runs before the tag is cleared so that the Session flag under the old tag
            // is reset.
            this.ValueInit();
            this.ItemUpobjTag = string.Empty;                        
            this.IsItem = false;
            this.item.enabled = false;
            if (this.OnItemSelectedEvent != null)
            {
                OnItemSelectedEvent(string.Empty);
            }
        }

        /// <summary>
        /// Hides the item like ItemUsed but keeps its close-up tag.
        /// </summary>
        public void ItemTempUsed()
        {
            if (this.item == null) return;
            this.ValueInit();
            this.IsItem = false;
            this.item.enabled = false;
        }

        public void ItemUsedToFrame()
        {
            if (this.item == null) return;
            this.ValueInit();
        }
    }


    //どのアイテムがクリックされたかを知らせるタグを持つ構造体
    public struct ItemInfo
    {
        /// <summary>
        /// Pairs an item name with the close-up tag that a click on it reports; the fields are set
        /// only by the constructor.
        /// </summary>
        string itemname;  //アイテム名

        //item_暗号文1_01  基本的にこのタグが使われる
        string upobjtag;  //クリックされたらでるやつ

        public ItemInfo(string _itemname, string _upobjtag)
        {
            itemname = _itemname;
            upobjtag = _upobjtag;
        }

        public string ItemName
        {
            get { return itemname; }
        }

        public string UpObjTag
        {
            get { return upobjtag; }
        }

        public override string ToString()
        {
            return string.Format("Name-->{0}/UpName-->{1}", itemname, upobjtag);
        }

    }
}
