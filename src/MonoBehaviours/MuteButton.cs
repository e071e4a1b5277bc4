/*
 * Toggle button that mutes all audio through AudioListener.volume and shows OverlayDisplay while
 * muted. It stores the choice under MuteSound in PlayerPrefs, and Awake restores it.
 */
using UnityEngine;

public class MuteButton : MenuButton
{
	
	public MeshRenderer OverlayDisplay;
	protected bool IsMuted;
	
	
	protected void MuteEnabled(bool Enabled)
	{
		IsMuted = Enabled;
		OverlayDisplay.enabled = Enabled;
		AudioListener.volume = Enabled ? 0f : 1f;
		PlayerPrefs.SetInt("MuteSound", Enabled ? 1 : 0);
	}
	
	protected override void Callback()
	{
		MuteEnabled(!IsMuted);
	}
	
	void Awake()
	{
		MuteEnabled(PlayerPrefs.GetInt("MuteSound", 0) == 1);
	}
}
