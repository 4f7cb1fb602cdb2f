/*
 * Two-state button that shows either its normal or its pushed GameObject. OnChange flips normal
 * and then sets push to the opposite, so afterwards exactly one of the two is active.
 */
using UnityEngine;

public class ToggleButton : MonoBehaviour
{
	[SerializeField]
	private GameObject normal;
	
	[SerializeField]
	private GameObject push;
	
	private bool IsNormal
	{
		get
		{
			return this.normal.activeSelf;
		}
		set
		{
			this.normal.SetActive(value);
		}
	}
	
	public bool IsPush
	{
		get
		{
			return this.push.activeSelf;
		}
		private set
		{
			this.push.SetActive(value);
		}	
	}
	
	public void OnChange()
	{
		this.IsNormal = !this.IsNormal;
		this.IsPush = !this.IsNormal;
	}
}
