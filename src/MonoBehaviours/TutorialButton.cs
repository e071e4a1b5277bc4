/*
 * Toggle button for the DisableTutorial PlayerPrefs flag. Awake restores the flag, each click
 * flips it, and OverlayDisplay, if set, shows while it is 1.
 */
using UnityEngine;

public class TutorialButton : MenuButton
{
	public MeshRenderer OverlayDisplay;
	protected bool TutorialIsDisabled;
	
	protected void SetValue(bool Enabled)
	{
		TutorialIsDisabled = Enabled;
		
		if(OverlayDisplay != null)
			OverlayDisplay.enabled = Enabled;
		
		PlayerPrefs.SetInt("DisableTutorial", Enabled ? 1 : 0);
	}
	
	protected override void Callback()
	{
		SetValue(!TutorialIsDisabled);
	}
	
	void Awake()
	{
		SetValue(PlayerPrefs.GetInt("DisableTutorial", 0) == 1);
	}
}
