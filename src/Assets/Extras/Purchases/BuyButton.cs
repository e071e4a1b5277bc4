/*
 * Menu button that asks the linked buy screen to purchase remove-ads.
 */
using UnityEngine;

public class BuyButton : MenuButton
{
	
	public BuyScreenScript BuyScreen;
	
	protected override void Callback ()
	{
		BuyScreen.Buy();
	}
}
