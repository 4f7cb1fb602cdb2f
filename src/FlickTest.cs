/*
 * Moves a target transform two units up, down, left or right when a press is released quickly.
 * OnDown records the press time, a short window and the tap point. OnRelease snaps the drag
 * direction to one of four axes. Update starts the move coroutine if the release came inside the
 * window, and the coroutine eases the target toward its goal for about one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FlickTest : MonoBehaviour
{
	[SerializeField]
	private Transform test;

	private bool isdown;
	private bool isrelease;
	private bool isflick;
	private float starttime;
	private Transform self;

	private Vector3 tappoint;
	private Vector3 flickdir;

	/// <summary>
	/// Flick window is ten frames of the delta time read at the press.
	/// </summary>
	private float interval;

	public Vector3 Position
    {
		get
        {
			return test.position;
        }
		set
        {
			test.position = value;
        }
    }

	void Awake()
    {
		self = transform;
    }

	void Update()
	{
		if(Time.realtimeSinceStartup - starttime <= interval)
        {
			if (isrelease)
			{
				isrelease = false;
				EventStart();
				isflick = true;
			}
		}
	}

	public void OnDown()
    {
		if (isdown) return;
		starttime = Time.realtimeSinceStartup;
		// At 60 frames per second this is about 0.17 seconds.
		interval = Time.deltaTime * 10f;
		isdown = true;
		isrelease = false;
		tappoint = InputEventTrigger.BgTapPoint;
	}

	public void OnRelease()
    {
		if (isrelease) return;
		isrelease = true;
		isdown = false;
		// InputUpdate runs before BgTapPoint is read for the release direction.
		Singleton<BaseGameManager>.Instance.GetInputEvent.InputUpdate();
		// A 45 degree diagonal gives dots near 0.707, under the 0.75 threshold, so flickdir keeps
		// its previous value, which is zero before any flick.
		var angle = Vector3.Normalize(InputEventTrigger.BgTapPoint - tappoint);
		var dotUp = Vector3.Dot(angle, Vector3.up);
		var dotDown = Vector3.Dot(angle, Vector3.down);
		var dotLeft = Vector3.Dot(angle, Vector3.left);
		var dotRight = Vector3.Dot(angle, Vector3.right);

		if(dotUp >= 0.75f)
        {
			flickdir = Vector3.up;
        }
		else if(dotDown >= 0.75f)
        {
			flickdir = Vector3.down;
        }
		else if (dotLeft >= 0.75f)
        {
			flickdir = Vector3.left;
        }
		else if(dotRight >= 0.75f)
        {
			flickdir = Vector3.right;
        }
    }

	void EventStart()
    {
		StartCoroutine(IEventStart());
    }

	IEnumerator IEventStart ()
    {
		// A flick is ignored while an earlier one still moves the object.
		if (isflick) yield break;
		var movestarttime = Time.realtimeSinceStartup;
		var diff = Time.realtimeSinceStartup - movestarttime;
		var moveinterval = 1f;
		var target = Position + flickdir * 2f;
		while (diff <= moveinterval)
		{
			// Lerp starts from the current position each frame, so the motion slows as it nears
			// the target.
			Position = Vector3.Lerp(Position, target, diff / moveinterval);
			diff = Time.realtimeSinceStartup - movestarttime;
			yield return null;
		}
		yield return null;
		isflick = false;
    }

}
