/*
 * Shows or hides one Inspector-chosen target, either a whole GameObject or only a SpriteRenderer,
 * as selected by objtype. OnSwitch inverts the target's current state, while OnActive and
 * OnInActive force it on or off through _ActiveSwitch.
 */
using UnityEngine;

public class ActiveSwitch : MonoBehaviour {
	private enum Type{
		GameObject,
		Sprite
	}

	[SerializeField]
    private Type objtype;

    [SerializeField]
    private GameObject obj;

    [SerializeField]
    private SpriteRenderer sprite;

    public void OnSwitch()
    {
		if (this.objtype == Type.GameObject)
		{
        	obj.SetActive(!obj.activeSelf);
		}
		if (this.objtype == Type.Sprite)
		{
			this.sprite.enabled = !this.sprite.enabled;
		}
    }
	
	public void OnActive()
	{
		this._ActiveSwitch(true);
	}
	
	public void OnInActive()
	{
		this._ActiveSwitch(false);
	}
	
	private void _ActiveSwitch(bool isactive)
	{
		if (this.objtype == Type.GameObject)
		{
			this.obj.SetActive(isactive);
		}
		else
		{
			this.sprite.enabled = isactive;
		}
	}
}
