/*
 * Loads scene LoadLevel after restoring normal time scale and unpausing audio.
 */
using UnityEngine;

public class PlayButtonDirect : MenuButton
{
	public int LoadLevel = 1;
	
	protected override void Callback()
	{
		Time.timeScale = 1f;
		AudioListener.pause = false;
		Application.LoadLevel(LoadLevel);
	}
}
