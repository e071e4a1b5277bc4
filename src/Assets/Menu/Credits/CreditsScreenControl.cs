/*
 * Credits screen that destroys itself when pressed.
 */
using UnityEngine;

public class CreditsScreenControl : MenuButton
{
	
	protected override void Callback()
	{
		Destroy(gameObject);
	}
}
