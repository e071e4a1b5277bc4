/*
 * Menu button whose Callback rebuilds the game GUI through the MenuController found in Awake on
 * the MainMenuControl-tagged object.
 */
using UnityEngine;

public class RestartButton : MenuButton
{
	// Manages functionality
	protected MenuController MenuControl;
	
	protected override void Callback()
	{
		MenuControl.RestartMainGame();
	}
	
	// Estabilishes any gameobject/component relationships
	void Awake ()
	{
		MenuControl = GameObject.FindWithTag("MainMenuControl").GetComponent<MenuController>();
	}
}
