/*
 * Menu button whose Callback starts the main game through the MenuController found in Awake on the
 * object tagged MainMenuControl.
 */
using UnityEngine;

public class PlayButton : MenuButton
{
	// Manages functionality
	protected MenuController MenuControl;
	
	protected override void Callback()
	{
		MenuControl.StartMainGame();
	}
	
	// Estabilishes any gameobject/component relationships
	void Awake ()
	{
		GameObject Obj = GameObject.FindWithTag("MainMenuControl");
		MenuControl = Obj.GetComponent<MenuController>();
	}
}
