using UnityEngine;

/// <summary>
/// Update also runs in the editor, so the anchor is re-applied every frame while editing.
/// </summary>
[ExecuteInEditMode]
public class GUIAnchorScript : MonoBehaviour
{
	public enum GUIAnchorX
	{
		Left,
		Centre,
		Right
	}
	
	public enum GUIAnchorY
	{
		Top,
		Middle,
		Bottom
	}
	
	// all of these variables are exposed so we can play with them in the editor
	public bool PercentageOffsets = false;
	public GUIAnchorY YAnchor = GUIAnchorY.Middle;
	public GUIAnchorX XAnchor = GUIAnchorX.Centre;
	public Vector2 Offset = Vector2.zero;
	
	/// <summary>
	/// Places this object at the chosen screen anchor plus Offset. A camera tagged MainCamera must
	/// exist, or Camera.main is null and this throws.
	/// </summary>
	protected void RecalculatePosition()
	{
		// save the original values
		Vector2 Scaled = Offset;
		Vector2 ScreenAnchor = Vector2.zero;
		
		// offset as screen%, not pixels
		if(PercentageOffsets)
		{
			// Percent of screen size, e.g. Offset.x 10 on an 800-pixel-wide screen gives 80.
			Scaled.x = ((Screen.width) * (Offset.x / 100f));
			Scaled.y =((Screen.height) * (Offset.y / 100f));
		}
		
		// evaluate X position
		switch(XAnchor)
		{
			// left edge of the screen
			case GUIAnchorX.Left:
			{
				ScreenAnchor.x = 0;
				break;
			}
			
		    // centre of the screen
			case GUIAnchorX.Centre:
			{
				// Integer division, so a 1023-pixel-wide screen anchors at 511.
				ScreenAnchor.x = Screen.width / 2;
				break;
			}
			
			// right of the screen edge
			case GUIAnchorX.Right:
			{
				ScreenAnchor.x = Screen.width;
				break;
			}
		}
		
		// evaluate Y position
		switch(YAnchor)
		{
			// top edge of the screen
			case GUIAnchorY.Top:
			{
				// Screen y starts at 0 at the bottom, so Top uses the full height.
				ScreenAnchor.y = Screen.height;
				break;
			}
			
		    // centre of the screen
			case GUIAnchorY.Middle:
			{
				ScreenAnchor.y = Screen.height / 2;
				break;
			}
			
			// bottom of the screen edge
			case GUIAnchorY.Bottom:
			{
				ScreenAnchor.y = 0;
				break;
			}
		}
		
		// find the world point of this screen point
		Vector3 Pos = Camera.main.ScreenToWorldPoint(ScreenAnchor);
		// Z is always forced to 0.
		transform.localPosition = new Vector3(Pos.x + Scaled.x, Pos.y + Scaled.y, 0);
	}
	
	void Start( )
	{
		// set things up correctly on first run
		RecalculatePosition();
	}
	
	// recalculate when moving this around in the Editor
	void Update( )
	{
		RecalculatePosition();
	}
}
