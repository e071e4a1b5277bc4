/*
 * Menu button whose Callback opens leaderboards through the GameCenterControl found at Start on
 * the object tagged PermaGameCenter.
 */
using UnityEngine;

public class GameScoresButton : MenuButton
{
	// Manages functionality
	protected GameCenterControl GameCenterScript;
	
	protected override void Callback()
	{
		GameCenterScript.OpenLeaderBoards();
	}
	
	// Estabilishes any gameobject/component relationships
	void Start ()
	{
		GameObject Obj = GameObject.FindWithTag("PermaGameCenter");
		GameCenterScript = Obj.GetComponent<GameCenterControl>();
	}
}
