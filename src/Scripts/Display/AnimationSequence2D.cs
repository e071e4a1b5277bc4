using UnityEngine;

public class AnimationSequence2D : MonoBehaviour
{
	// The sprite sheet, read left to right and top to bottom
	public int Columns = 1;
	public int Rows = 1;
	public float FramesPerSecond = 12f;
	public bool Loop = true;
	
	protected AnimationState State = AnimationState.Stopped;
	
	// Seconds into the sequence
	protected float fTime;
	
	// Start over from the first frame and get moving
	public void Initialise()
	{
		RestartAnimation();
		Play();
	}
	
	// Back to the first frame, playing or not
	public void RestartAnimation()
	{
		fTime = 0f;
		
		if(State == AnimationState.Finished)
			State = AnimationState.Stopped;
		
		ShowFrame(0);
	}
	
	// Carry on from wherever we are
	public void Play()
	{
		State = AnimationState.Playing;
	}
	
	// Stop dead on the first frame
	public void Stop()
	{
		State = AnimationState.Stopped;
		fTime = 0f;
		
		ShowFrame(0);
	}
	
	// How far through the sequence we are, 0 to 1
	public double GetAnimationPosition()
	{
		if(FramesPerSecond <= 0f)
			return 0.0;
		
		return fTime / GetDuration();
	}
	
	protected float GetDuration()
	{
		return (Columns * Rows) / FramesPerSecond;
	}
	
	// Slide the texture along to the frame we want
	protected void ShowFrame(int Frame)
	{
		int Column = Frame % Columns;
		int Row = Frame / Columns;
		
		// Textures count up from the bottom, the sheet counts down from the top
		renderer.material.mainTextureScale = new Vector2(1f / Columns, 1f / Rows);
		renderer.material.mainTextureOffset = new Vector2((float)Column / Columns, 1f - (float)(Row + 1) / Rows);
	}
	
	void Awake ()
	{
		// Off we go by ourselves
		Initialise();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(State != AnimationState.Playing || FramesPerSecond <= 0f)
			return;
		
		fTime += Time.deltaTime;
		
		float Duration = GetDuration();
		if(fTime >= Duration)
		{
			if(Loop)
			{
				// Round and round we go
				while(fTime >= Duration)
					fTime -= Duration;
			}
			else
			{
				// All done, hold the last frame
				fTime = Duration;
				State = AnimationState.Finished;
			}
		}
		
		int Frame = (int)(fTime * FramesPerSecond);
		if(Frame > Columns * Rows - 1)
			Frame = Columns * Rows - 1;
		
		ShowFrame(Frame);
	}
}
