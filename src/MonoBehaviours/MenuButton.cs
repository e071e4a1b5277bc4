using System.Collections;
using UnityEngine;

/// <summary>
/// Base for clickable 3D menu items. It handles hover tint, the shortcut key, the click sound and a
/// delayed Callback, and needs a collider and renderer on the same object.
/// </summary>
public abstract class MenuButton : MonoBehaviour
{
	public float FunctionDelay;
	public Color DefaultColor = Color.white;
	public Color HoverColour = Color.red;
	public bool DisableAfterClick;
	public KeyCode KeyboardShortcut;
	
	public AudioSource ClickSound;
	
	// To be implemented by derived classes
	protected abstract void Callback();

	// Delays the callback into a coroutine.
	protected IEnumerator CallbackDelayed()
	{
		if(DisableAfterClick)
		{
			// Disabling stops Update, so there are no further clicks or hover changes. The
			// coroutine still runs to Callback.
			enabled = false;
			renderer.material.color = HoverColour;
		}
		
		// Sound effect
		if(ClickSound != null)
		{
			ClickSound.Play();
		}
		
		// Lets the click sound start before Callback, which may load a level.
		yield return new WaitForSeconds(FunctionDelay);
		Callback();
	}
	
	void Update ()
	{
		// Check for keyboard input
		if(KeyboardShortcut != KeyCode.None)
		{
			if(Input.GetKeyDown(KeyboardShortcut))
			{
				StartCoroutine(CallbackDelayed());
				// Returning here stops a keypress and a click in the same frame from both starting
				// a callback.
				return;
			}
		}
		
		// Check for mouse / tap input
		Ray hitTest;
		
		switch(Application.platform)
		{
			// Mobile platform
			case RuntimePlatform.IPhonePlayer:
			case RuntimePlatform.Android:
			{
				// With no touch there is nothing to test, and the tint is left as it is.
				if(Input.touchCount == 0)
					return;
				
				hitTest = Camera.mainCamera.ScreenPointToRay(Input.GetTouch(0).position);
				break;
			}
			
			// Default platform
			default:
			{
				hitTest = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
				break;
			}
		}
		
		RaycastHit Hit;	// to be stored
		
		if(Physics.Raycast(hitTest, out Hit))
		{
			// Raycast found something, but is it this thing?
			if(Hit.collider != collider)
			{
				// No
				renderer.material.color = DefaultColor;
				return;
			}
			
			// So it must be?
			switch(Application.platform)
			{
				// Mobile platform
				case RuntimePlatform.IPhonePlayer:
				case RuntimePlatform.Android:
				{
					// Releasing a touch over the button counts as the click. A held touch only
					// highlights.
					if(Input.touches[0].phase == TouchPhase.Ended)
					{
						StartCoroutine(CallbackDelayed());
						renderer.material.color = DefaultColor;
					}
					else
					{
						renderer.material.color = HoverColour;
					}
					break;
				}
				
				// Default platform
				default:
				{
					// Fires on mouse release over the button, not on press.
					if(Input.GetMouseButtonUp(0))
					{
						StartCoroutine(CallbackDelayed());
						renderer.material.color = DefaultColor;
					}
					else
					{
						renderer.material.color = HoverColour;
					}
					break;
				}
			}
		}
		else
		{
			// Nuh
			renderer.material.color = DefaultColor;
		}
	}
}
