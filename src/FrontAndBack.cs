/*
 * Shows one of two assigned objects, front or back, and records which in IsFront. With enabletype
 * ON, each enable shows the front. OnFront passes false and so activates the back object, while
 * OnBack activates the front.
 */
using UnityEngine;

//カード用のスクリプト
public class FrontAndBack : MonoBehaviour
{    
    private enum Enable
    {
        OFF,
        ON
    }

    [SerializeField]
    private Enable enabletype = Enable.OFF;

    [SerializeField]
	private GameObject front;
    [SerializeField]
    private GameObject back;

	public bool IsFront { get; private set; }

    private void OnEnable()
    {
        if (this.enabletype == Enable.ON)
        {
            this.OnSwitch(true);
        }
    }

    public void OnSwitch(bool isfront)
	{
		front.SetActive(isfront);
		back.SetActive(!isfront);
		IsFront = isfront;
	}

	public void OnFront()
	{
		OnSwitch(false);
	}

	public void OnBack()
	{
		OnSwitch(true);
	}
}
