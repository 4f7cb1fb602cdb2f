/*
 * Serializable wrapper whose IsActive reads and sets the active state of its body GameObject.
 */
using UnityEngine;

namespace StageExtension
{
	[System.Serializable]
	public class ObjBase
	{

		public GameObject body;
		
		public bool IsActive
		{
			get
			{
				return body.activeSelf;
			}
			set
			{
				body.SetActive(value);
			}
		}
	}
}
