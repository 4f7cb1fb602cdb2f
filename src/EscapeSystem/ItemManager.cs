using System.Collections.Generic;
using UnityEngine;

namespace EscapeSystem
{
    /// <summary>
    /// The inventory bar: puts items into the ItemBox slots, takes them out and tells which one is
    /// selected.
    /// </summary>
    [AddComponentMenu("EscapeSystem/Item/ItemManager")]
    public class ItemManager : MonoBehaviour
    {
        /// <summary>
        /// How an item sprite is sized in its slot: OFF leaves it as it is, ON fits its longer
        /// side to the slot.
        /// </summary>
        public enum ResizeType
        {
            OFF,
            ON,
        }

        [SerializeField]
        private List<ItemBox> itemboxes = new List<ItemBox>();     //左から順のアイテム枠

        [SerializeField]
        private Vector2 itemsize;               //アイテム枠の大きさ

        [SerializeField]
        private ResizeType resizetype = ResizeType.ON;

        /// <summary>
        /// Zooming an item keeps the close-up shown before, and closing goes back to it.
        /// </summary>
        [SerializeField]
        private bool isprevshow;

        public Vector2 GetItemSize { get { return itemsize; } }
        public ResizeType GetResizeType { get { return resizetype; } }
        public bool IsPrevShow { get { return isprevshow; } }

        /// <summary>
        /// 選択しているアイテムのアップ画面タグ（選択していなければ空）
        /// </summary>
        public string SelectedItem
        {
            get
            {
                foreach (ItemBox box in itemboxes)
                {
                    if (box.IsItem && box.IsActiveFrame)
                        return box.ItemUpobjTag;
                }
                return string.Empty;
            }
        }

        public void Init(UpScreenManager upscreen)
        {
            foreach (ItemBox box in itemboxes)
            {
                box.Init(this, upscreen);
            }
        }

        /// <summary>
        /// Puts the item into the first slot that holds no item tag. With every slot taken the
        /// item is only logged.
        /// </summary>
        public void ItemGet(string itemname, string upobjtag, bool getsound)
        {
            foreach (ItemBox box in itemboxes)
            {
                if (string.IsNullOrEmpty(box.ItemUpobjTag))
                {
                    box.SetItem(itemname, upobjtag, getsound);
                    return;
                }
            }
            Debug.LogWarning("アイテム枠がいっぱいです！[" + upobjtag + "]");
        }

        /// <summary>
        /// Empties the slots holding these items.
        /// </summary>
        public void ItemUsed(params string[] upobjtags)
        {
            foreach (string upobjtag in upobjtags)
            {
                ItemBox box = GetItemBox(upobjtag);
                if (box != null)
                    box.ItemUsed();
            }
        }

        /// <summary>
        /// Only deselects the item; it stays in its slot.
        /// </summary>
        public void ItemUsedToFrame(string upobjtag)
        {
            ItemBox box = GetItemBox(upobjtag);
            if (box != null)
                box.ItemUsedToFrame();
        }

        /// <summary>
        /// Switches the slots' colliders, so locked slots ignore taps.
        /// </summary>
        public void IsCollActive(bool isactive)
        {
            foreach (ItemBox box in itemboxes)
            {
                box.IsColl2D = isactive;
            }
        }

        /// <summary>
        /// Called by a slot before its tap counts: every other selected slot is deselected.
        /// </summary>
        public void ItemBoxCheck(ItemBox itembox)
        {
            foreach (ItemBox box in itemboxes)
            {
                if (box != itembox && box.IsActiveFrame)
                    box.ItemUsedToFrame();
            }
        }

        /// <summary>
        /// 一番右のアイテム枠（Stage08はここへ部品を飛ばす）
        /// </summary>
        public Transform GetLastBoxTransform()
        {
            return itemboxes[itemboxes.Count - 1].CacheTransform;
        }

        private ItemBox GetItemBox(string upobjtag)
        {
            foreach (ItemBox box in itemboxes)
            {
                if (!string.IsNullOrEmpty(upobjtag) && box.ItemUpobjTag == upobjtag)
                    return box;
            }
            return null;
        }
    }
}
