/*
 * Room 3 handler. Each public method forwards a click on one object, such as the skylight, desk,
 * drawers, chair or trash box, to the event registered under its fixed tag.
 */
using UnityEngine;

namespace EscapeSystem
{
	//部屋3の共通処理クラス
    public sealed class Room03Method : BaseBgMethod
    {
        public void OnSkylight()
        {
            this.ExecutionEvent("天窓");
        }

        public void OnArticle()
        {
            this.ExecutionEvent("記事");
        }

        public void OnDesk()
        {
            this.ExecutionEvent("机");
        }

        /// <summary>
        /// The three drawer callbacks use distinct tags, so each drawer can carry its own
        /// registered event.
        /// </summary>
        public void OnDeskDrawerCenter()
        {
            this.ExecutionEvent("机の真ん中の引き出し");
        }

        public void OnDeskDrawerLeft()
        {
            this.ExecutionEvent("机の左の引き出し");
        }

        public void OnDeskDrawerRight()
        {
            this.ExecutionEvent("机の右の引き出し");
        }

        public void OnChair()
        {
            this.ExecutionEvent("椅子");
        }

        public void OnTrashBox()
        {
            this.ExecutionEvent("ゴミ箱");
        }
    }
}
