/*
 * Menu button whose Callback opens achievements through the GameCenterControl found at Start on
 * the object tagged PermaGameCenter.
 */
using UnityEngine;

public class GameAchievementsButton : MenuButton
{
	// Manages functionality
	protected GameCenterControl GameCenterScript;
	
	protected override void Callback()
	{
		GameCenterScript.OpenAchievements();
	}
	
	// Estabilishes any gameobject/component relationships
	void Start ()
	{
		GameObject Obj = GameObject.FindWithTag("PermaGameCenter");
		GameCenterScript = Obj.GetComponent<GameCenterControl>();
	}
}
