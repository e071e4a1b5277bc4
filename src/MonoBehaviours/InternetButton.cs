/*
 * Menu button whose Callback passes the editable URL field to Application.OpenURL.
 */
using UnityEngine;

public class InternetButton : MenuButton
{
	public string URL = "http://google.com";
	
	protected override void Callback()
	{
		Application.OpenURL(URL);
	}
}
