/*
 * Menu button that returns to the menu by having the MenuController, found at Start through the
 * tag MainMenuControl, reload the scene.
 */
using UnityEngine;

public class ShowMenuButton : MenuButton
{
	// Manages functionality
	protected MenuController MainMenuControl;

	// Estabilishes any gameobject/component relationships
	void Start ()
	{
		GameObject Obj = GameObject.FindWithTag("MainMenuControl");
		MainMenuControl = Obj.GetComponent<MenuController>();
	}
	
	protected override void Callback()
	{
		MainMenuControl.ReturnToMenu();
	}
}
