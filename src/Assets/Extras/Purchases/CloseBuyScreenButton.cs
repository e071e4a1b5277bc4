/*
 * Menu button that asks the linked buy screen to close itself.
 */
using UnityEngine;

public class CloseBuyScreenButton : MenuButton
{
	
	public BuyScreenScript BuyScreen;
	
	protected override void Callback()
	{
		BuyScreen.Close ();
	}
}
