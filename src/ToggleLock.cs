/*
 * Lock made of toggle buttons: pushkeys holds one 0 or 1 per button, and each tap flips a button,
 * updates its entry and passes the whole list to OnCheck. Taps are ignored once IsAnswer is set.
 */
using UnityEngine;
using System.Collections.Generic;
using Malee;
using System;
using StageExtension;

public class ToggleLock : MonoBehaviour
{
	/// <summary>
	/// チェック処理
	/// </summary>
	public event PushedKeyCheck OnCheck;
	
	private List<int> pushkeys = new List<int>();
	
	[System.Serializable]
    public class ToggleButtonList : ReorderableArray<ToggleButton>
    {
    }
	
	[SerializeField]
    [Reorderable] private ToggleButtonList buttons;
	
	public bool IsAnswer{
		get;
		set;
	}
	
	private void Awake()
	{
		for (int i = 0; i < this.buttons.Count; i++)
		{
			this.pushkeys.Add(0);
		}
	}
	
	public void OnButtonTap(int index)
	{
		if (this.IsAnswer)
		{
			return;
		}
		AudioController.Play("lock_btn");
		
		this.buttons[index].OnChange();
		
		// Starting from all zeros, tapping button 1 of three gives [0, 1, 0].
		this.pushkeys[index] = (!this.buttons[index].IsPush)?0:1;

        if (this.OnCheck != null)
        {
            this.OnCheck(this.pushkeys);
        }
	}
}
