/*
 * Menu button whose Callback removes the pause display through the assigned PauseControl.
 */
using UnityEngine;

public class ResumeButtonDirect : MenuButton
{
	public PauseControl PauseScript;
	
	// Resume game
	protected override void Callback()
	{
		PauseScript.DestroyPauseDisplay();
	}
}
