/*
 * Menu button whose press spawns a new copy of the credits prefab.
 */
using UnityEngine;

public class CreditsButtonControl : MenuButton
{
	
	public GameObject CreditsObject;
	
	protected override void Callback ()
	{
		Instantiate(CreditsObject);
	}
}
