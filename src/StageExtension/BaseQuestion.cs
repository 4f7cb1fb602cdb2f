/*
 * Base for stage puzzle objects: Init stores the game manager and caches its background,
 * upper-screen and item managers for subclasses, which must call it before using them. The other
 * hooks do nothing unless overridden.
 */
using UnityEngine;
using EscapeSystem;

namespace StageExtension
{
public class BaseQuestion : MonoBehaviour, IStageObject
{
	protected BaseGameManager manager;
	
	protected BgObjManager GetBgObj;
	protected UpScreenManager GetUpScreen;
	protected ItemManager GetItem;
	
	public BaseQuestion()
	{
		
	}
	
	public virtual void Init(BaseGameManager _manager)
    {
		manager = _manager;
		
		GetBgObj = manager.GetBgObj;
		GetUpScreen = manager.GetUpScreen;
		GetItem = manager.GetItem;
    }
	
	public virtual void StageActiveChange()
    {
    }

    public virtual void Continue()
    {
    }
}
}
