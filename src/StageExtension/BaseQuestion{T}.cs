/*
 * Base for a stage's puzzle component: the untyped IStageObject Init is cast to the stage's own
 * manager type, which is kept with shortcuts to its background, up-screen and item managers.
 */
using UnityEngine;
using EscapeSystem;

namespace StageExtension
{
	public class BaseQuestion<T> : MonoBehaviour, IStageObject where T : BaseGameManager
	{
		protected T manager;
		
		protected BgObjManager GetBgObj;
		protected UpScreenManager GetUpScreen;
		protected ItemManager GetItem;
		
		public BaseQuestion ()
		{
		}
		
		public virtual void Init (T _manager)
		{
			manager = _manager;
			
			// Read once at Init, so these keep whatever the manager held then.
			GetBgObj = manager.GetBgObj;
			GetUpScreen = manager.GetUpScreen;
			GetItem = manager.GetItem;
		}
		
		// StageBehavior hands every stage object the manager as BaseGameManager.
		void IStageObject.Init (BaseGameManager _manager)
		{
			// A manager that is not a T throws InvalidCastException here.
			Init ((T)_manager);
		}
		
		public virtual void StageActiveChange ()
		{
		}
		
		public virtual void Continue ()
		{
		}
	}
}
