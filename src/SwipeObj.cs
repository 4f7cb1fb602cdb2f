/*
 * Fires the finish event when a mouse drag on this object points along the configured direction
 * closely enough. The press position is stored, and on release the normalized drag is dotted with
 * the unit vector for direction and tested against min and max.
 */
using UnityEngine;

public class SwipeObj : MonoBehaviour {
	[SerializeField]
	private DIRECTION direction;
	
	[SerializeField]
	private float min;
	
	[SerializeField]
	private float max;
	
	[SerializeField]
	private Transform cache;

    [SerializeField]
    private Camera viewcamera;
	
	[SerializeField]
	private UnityEngine.Events.UnityEvent finish;
	
	private Vector3 startpoint;

	private void OnMouseDown()
	{
		this.startpoint = this.ScreenPoint();
	}
	
	private void OnMouseUp()
	{
		var delta = this.ScreenPoint() - this.startpoint;
		// A zero-length drag normalizes to zero, giving a dot of 0, which passes only if min is at
		// most 0.
		delta.Normalize();
		Vector3 angle = Vector3.zero;
		if (this.direction == DIRECTION.UP)
		{
			angle = Vector3.up;
		}
		else if (this.direction == DIRECTION.DOWN)
		{
			angle = Vector3.down;
		}
		else if (this.direction == DIRECTION.LEFT)
		{
			angle = Vector3.left;
		}
		else if (this.direction == DIRECTION.RIGHT)
		{
			angle = Vector3.right;
		}
		var dot = Vector3.Dot(angle, delta);
		// The dot is the cosine of the angle to direction: with UP, a straight upward drag gives 1
		// and a 45-degree drag about 0.71, so min 0.7 and max 1 accept both.
		if (dot >= this.min && dot <= this.max)
		{
			finish.Invoke();
		}
	}
	
	private Vector3 ScreenPoint()
	{
        // Both points take z from cache, so the drag lies in the screen plane.
        return new Vector3(Input.mousePosition.x, Input.mousePosition.y, this.cache.position.z);
    }

	public enum DIRECTION
	{
		LEFT,
		UP,
		RIGHT,
		DOWN
	}
}
