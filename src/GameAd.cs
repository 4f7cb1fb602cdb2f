/*
 * Extends AdManager with a parameterless MenuAd method and a menu_inter string field.
 */
using UnityEngine;

public class GameAd : AdManager
{
	string menu_inter;
	
	public void MenuAd()
	{
	}
}
