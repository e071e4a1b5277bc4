using UnityEngine;

public class CameraControl : MonoBehaviour
{
	public Renderer SpeedLines;
	
	// How far the camera has dropped over time once Jack is dead
	public AnimationCurve FallingCurve = AnimationCurve.EaseInOut(0f, 0f, 2f, 768f);
	
	protected bool bFalling;
	protected float fFallStart;
	protected Vector3 StartPosition;
	
	// Whoosh
	public void DisplaySpeedLines(bool Show)
	{
		if(SpeedLines != null)
			SpeedLines.enabled = Show;
	}
	
	// Down we go
	public void StartFalling()
	{
		if(bFalling)
			return;
		
		bFalling = true;
		fFallStart = Time.timeSinceLevelLoad;
		StartPosition = transform.position;
	}
	
	private void MonitorFall()
	{
		if(!bFalling)
			return;
		
		Vector3 Pos = StartPosition;
		Pos.y -= FallingCurve.Evaluate(Time.timeSinceLevelLoad - fFallStart);
		transform.position = Pos;
		
		// Hit the bottom, stay there
		if(Time.timeSinceLevelLoad >= fFallStart + FallingCurve.keys[FallingCurve.length - 1].time)
			bFalling = false;
	}
	
	void Awake ()
	{
		// No speed lines until a powerup asks for them
		DisplaySpeedLines(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		MonitorFall();
	}
}
