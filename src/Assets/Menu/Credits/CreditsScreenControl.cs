using UnityEngine;

public class CreditsScreenControl : MenuButton
{
	
	protected override void Callback()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
}
