/*
 * Room 2 handler. Each public method is the callback for one clickable object and fires the event
 * registered under that object's fixed tag through ExecutionEvent, which logs unregistered tags.
 */
using UnityEngine;

namespace EscapeSystem
{
	//部屋2の共通処理クラス
    public sealed class Room02Method : BaseBgMethod
    {
        public void OnClothesRack()
        {
            this.ExecutionEvent("洋服掛け");
        }

        public void OnWallHoll()
        {
            this.ExecutionEvent("壁の穴");
        }

        //ベッド関連
        public void OnBed()
        {
            this.ExecutionEvent("ベッド");
        }

        public void OnBedUnder()
        {
            this.ExecutionEvent("ベッドの下");
        }

        public void OnPillow()
        {
            this.ExecutionEvent("枕");
        }
    }
}
