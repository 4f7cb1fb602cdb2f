/*
 * Room 4 handler. Each public method forwards a click on one object, such as the air inlet, toilet
 * tank, valve or wash basin, to the event registered under its fixed tag. These tags must appear
 * in the serialized tag list, or registrations made through CommonMethod cannot find this
 * component.
 */
using UnityEngine;

namespace EscapeSystem
{
	//部屋4の共通処理クラス
    public sealed class Room04Method : BaseBgMethod
    {
        //空気口
        public void OnAirInlet()
        {
            this.ExecutionEvent("空気口");
        }

        public void OnAirInletLid()
        {
            this.ExecutionEvent("空気口の蓋");
        }

        //トイレのタンク
        public void OnUrinalTank()
        {
            this.ExecutionEvent("トイレタンク");
        }

        public void OnUrinalTankLid()
        {
            this.ExecutionEvent("トイレタンクの蓋");
        }

        public void OnPiping()
        {
            this.ExecutionEvent("配管");
        }

        public void OnValve()
        {
            this.ExecutionEvent("バルブ");
        }

        //トイレ
        public void OnUrinal()
        {
            this.ExecutionEvent("トイレ");
        }

        public void OnUrinalLid()
        {
            this.ExecutionEvent("トイレの蓋");
        }

        //洗面台
        public void OnWashBasin()
        {
            this.ExecutionEvent("洗面台");
        }

        public void OnFaucet()
        {
            this.ExecutionEvent("洗面台の蛇口");
        }

        public void OnDrainOutlet()
        {
            this.ExecutionEvent("洗面台の排水口");
        }

        //処理は各ゲームにageて
        public void OnToiletFlow()
        {
            // Flushing has no behaviour of its own here; it runs whatever each game registers
            // under this tag.
            this.ExecutionEvent("トイレ流す");
        }
    }
}
