/*
 * Sequence lock that records button indices in tap order and reports the whole sequence to OnCheck
 * after each tap. A tapped button has its IsColl turned off and its matching normals object
 * hidden, and both are restored by a callback passed to CoroutineCommon.Wait with 0.1 seconds.
 * IsAnswer freezes both input and Clear.
 */
using EscapeSystem;
using UnityEngine;
using System.Collections.Generic;
using Malee;
using StageExtension;

public class UpCountLock : MonoBehaviour {

    [SerializeField]
    private List<UpObjEvent> buttons;
	
	[SerializeField]
	private List<GameObject> normals;

    public event PushedKeyCheck OnCheck;
	
	private List<int> pushkeys = new List<int>();
	
	public bool IsAnswer{
		get;
		set;
	}

    public void Clear()
    {
        if (this.IsAnswer)
        {
            return;
        }
        // Clearing starts a new sequence for the next taps.
        this.pushkeys.Clear();
    }

    public void OnButtonTap(int index)
    {
		if (this.IsAnswer)
		{
			return;
		}
        buttons[index].IsColl = false;
        // Duplicates are kept: taps on 2, 0, 2 give [2, 0, 2].
        this.pushkeys.Add(index);
		if (this.normals != null)
                {
                    // Buttons without a matching normals entry only get IsColl restored.
                    if (this.normals.Count > index)
                    {
            GameObjectExtention.IsActive (this.normals [index], false);
            CoroutineCommon.Wait (0.1f, () => {
                            this.buttons[index].IsColl = true;

			            GameObjectExtention.IsActive(this.normals[index], true);
                        });
                    }
                    else
                    {

            CoroutineCommon.Wait (0.1f, () => {
                            this.buttons[index].IsColl = true;
                        });
                    }
                }
                else
                {

        CoroutineCommon.Wait (0.1f, () => {
                        this.buttons[index].IsColl = true;
                    });
                }
        if (this.OnCheck != null)
        {
            this.OnCheck(this.pushkeys);
        }
    }
}
