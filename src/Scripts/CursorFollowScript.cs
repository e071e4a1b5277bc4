/*
 * Moves this object each frame to follow the first touch on mobile, or on other platforms the
 * mouse or the Horizontal and Vertical axes, chosen by InputType. ActualPosition carries the
 * target between frames and is seeded from the transform in Awake. If the target lies on the wrong
 * side of InputBoundary, the transform stays put for that frame. Otherwise the target is
 * optionally clamped to WorldBoundaries and pinned to Depth. When selected, the gizmo draws an
 * icon and the bounds rectangle.
 */
using UnityEngine;

public class CursorFollowScript : MonoBehaviour
{
	public PCInput InputType;
	public float InputBoundary;
	public bool UseLeftBoundary;
	public float Speed = 128;
	public float Depth = -160;
	public bool UseBoundaries = true;
	public Rect WorldBoundaries = new Rect(100, 100, 100, 100);

	protected Vector3 ActualPosition = Vector3.zero;
	
	private void TrackCursor()
	{
		Vector3 Axis = Vector3.zero;
		
		// Mobile
		if(Application.platform == RuntimePlatform.IPhonePlayer
			|| Application.platform == RuntimePlatform.Android)
		{
			if(Input.touchCount > 0)
			{
				Axis = Input.GetTouch(0).position;
				ActualPosition = Camera.mainCamera.ScreenToWorldPoint(Axis);
			}
		}
		else
		{
			switch(InputType)
			{
				case PCInput.Mouse:// Awesome
				{
					Axis = Input.mousePosition;
					ActualPosition = Camera.mainCamera.ScreenToWorldPoint(Axis);
					break;
				}
				
				case PCInput.GamePad:// Moves at a constant speed like Super Crate Box
				{
					// At full axis deflection the object moves Speed units per second; for
					// example, 128 times a 0.016 s frame is about 2 units.
					Axis.x = Input.GetAxis("Horizontal") * (Speed * Time.deltaTime);
					Axis.y = Input.GetAxis("Vertical") * (Speed * Time.deltaTime);
					ActualPosition += Axis;
					break;
				}
			}
		};
		
		// With UseLeftBoundary the transform follows only while X is at or below InputBoundary.
		// For example, with a boundary of 0, a target at X 5 leaves the transform where it was.
		if(UseLeftBoundary && (ActualPosition.x > InputBoundary))
			return;
		else if(!UseLeftBoundary && (ActualPosition.x < InputBoundary))
			return;
		
		if(UseBoundaries)
		{
			if(UseLeftBoundary)
				ActualPosition.x = Mathf.Clamp(ActualPosition.x, WorldBoundaries.xMax, WorldBoundaries.xMin);
			else
				ActualPosition.x = Mathf.Clamp(ActualPosition.x, WorldBoundaries.xMin, WorldBoundaries.xMax);
		
			ActualPosition.y = Mathf.Clamp(ActualPosition.y, WorldBoundaries.yMin, WorldBoundaries.yMax);
		}
		
		ActualPosition.z = Depth;
		transform.position = ActualPosition;
	}
	
	public void Awake()
	{
		ActualPosition = transform.position;
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		TrackCursor();
	}
	
	void FixedUpdate ()
	{
	}
	
	void OnDrawGizmosSelected()
	{
		Vector3 Offset = new Vector3(48, 48, 0);
		Gizmos.DrawIcon(transform.position + Offset, "TouchGizmo_40x40.png", true);
		Gizmos.color = Color.white;
		
		if(UseBoundaries)
			Gizmos.DrawWireCube(new Vector3(WorldBoundaries.x + WorldBoundaries.width / 2f, WorldBoundaries.y + WorldBoundaries.height / 2f, 0), new Vector3(WorldBoundaries.width, WorldBoundaries.height, 10));
	}
}
