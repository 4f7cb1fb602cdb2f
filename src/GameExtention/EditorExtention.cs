/*
 * Serializable flags a custom editor keeps per entry: foldout, delete and search state.
 */
using UnityEngine;

namespace GameExtention
{
	//カスタムエディターに使われてる機能
	[System.Serializable]
	public class EditorExtention
	{
		public bool isfoldout = false; //折りたためるかどうか
		public bool isdelete = false; //削除するかどうか
        public bool issearch = false; //検索する機能
    }
}
