/*
 * Room 1 handler; its escape-door callback runs the event registered under that tag.
 */
using UnityEngine;

namespace EscapeSystem
{
	//部屋１の共通処理クラス
	public sealed class Room01Method : BaseBgMethod
	{
		//脱出ドア
		public void OnEscapeDoor()
		{
			this.ExecutionEvent("脱出ドア");
		}
    }  
}
