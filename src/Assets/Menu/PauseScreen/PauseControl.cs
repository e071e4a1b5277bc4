/*
 * Toggles a pause overlay. Pausing sets time scale to 0, mutes audio, spawns the overlay under
 * PauseParent, hands this script to the overlay's resume button and notifies the game controller.
 * Unpausing reverses each step. The app being suspended also triggers the pause.
 */
using UnityEngine;

public class PauseControl : MenuButton
{

	public Vector3 PauseSpawnPos = Vector3.zero;
	public GameController GameControlScript;
	
	public GameObject PauseDisplay;
	public Transform PauseParent;
	
	protected GameObject PauseObject;
	protected bool Paused;
	
	// Returns if the pause menu is active
	public bool ReturnPause()
	{
		return Paused;
	}
	
	// Kills the pause and the script
	public void KillPause()
	{
		// Restores time and audio before the object is destroyed, so the scene isn't left frozen.
		Paused = false;

		Time.timeScale = 1;
		AudioListener.pause = false;
		
		Destroy(gameObject);
	}
	
	// Called when the pause button is pressed
	protected override void Callback ()
	{
		// The toggle is keyed on time scale, so any value other than 1 counts as paused.
		if (Time.timeScale == 1)
		{
			SpawnPauseDisplay();
		}
		else
		{
			DestroyPauseDisplay();
		}
	}
	
	public void SpawnPauseDisplay()
	{
		Time.timeScale = 0;
		
		Paused = true;
		
		PauseObject = (GameObject) Instantiate(PauseDisplay);
		PauseParent.localScale = Vector3.one;
		
		PauseObject.transform.parent = PauseParent;
		
		PauseObject.transform.localPosition = PauseSpawnPos;
		
		AudioListener.pause = true;
		
		// The overlay prefab must have a child named ResumeButton carrying ResumeButtonDirect, or
		// this throws.
		PauseObject.transform.Find("ResumeButton").GetComponent<ResumeButtonDirect>().PauseScript = this;
	
		GameControlScript.PauseGame();
	}
	
	public void DestroyPauseDisplay()
	{
		// Without an overlay nothing is restored, so repeated calls are harmless.
		if (PauseObject == null)
		{
			return;
		}
		
		Time.timeScale = 1;
		
		AudioListener.pause = false;
	
		Destroy(PauseObject);
		PauseObject = null;
		
		Paused = false;
		
		GameControlScript.UnpauseGame();
	}
	
	private void OnApplicationPause(bool pausing)
	{
		// Suspending the app mid-game pauses it just as a press would.
		if (pausing && !Paused)
		{
			SpawnPauseDisplay();
		}

		// On return while still paused, audio is muted again so the pause stays silent.
		if (Paused && !pausing)
		{
			AudioListener.pause = true;
		}
	}
}
