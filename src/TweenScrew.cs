/*
 * Unscrewing puzzle: each permitted tap on a screw counts it, turns off its IsColl and plays its
 * rotation and alpha tween, and the puzzle finishes when a tween ends after every screw has been
 * tapped. OnTapEvent decides whether a tap counts, and OnTapFinishEvent receives the running
 * total.
 */
using UnityEngine;
using GameExtention;
using System;
using EscapeSystem;
using System.Collections.Generic;
using System.Linq;

public class TweenScrew : MonoBehaviour
{
	/// <summary>
	/// タップ処理が出来るかチェック
	/// </summary>
	public event Func<bool> OnTapEvent;
	
	/// <summary>
	/// ネジを１つタップしたら終了
	/// </summary>
	public event Action<int> OnTapFinishEvent;

    public event Action OnFinish;

	[SerializeField]
	private List<TweenObj> screws = new List<TweenObj>();
	
	[SerializeField]
	private List<BgObjEvent> screwobjs = new List<BgObjEvent>();
	
	private int finishcount;
	
	public void Init()
	{
		for (var i = 0; i < this.screws.Count; i++)
		{
			this.screws[i].Init();
		}
	}
	
	public void OnScrew(int index)
    {
		// A subscriber to OnTapEvent must be present; a false result ignores the tap.
		if (!this.OnTapEvent())
		{
			return;
		}
		this.finishcount++;
		this.screwobjs[index].IsColl = false;
		this.screws[index].Play(TweenObjExtention.TweenerType.Rotation|TweenObjExtention.TweenerType.Alpha, true);
		if (this.OnTapFinishEvent != null)
		{
			this.OnTapFinishEvent(this.finishcount);
		}
    }
	
	public void TweenFinish(Collider2D coll)
	{
		coll.enabled = false;
        // With four screws, only a tween ending after the fourth tap raises OnFinish; every
        // finishing tween still disables the collider it was given.
        if (this.OnFinish != null && this.finishcount == this.screws.Count)
        {
            this.OnFinish();
        }
	}
}
