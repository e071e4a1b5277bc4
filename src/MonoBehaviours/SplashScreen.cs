using UnityEngine;

public class SplashScreen : MonoBehaviour
{
	
	/// <summary>
	/// States run in order: fade in, load level 1, wait Delay, fade out, destroy.
	/// </summary>
	protected enum SplashScreenState
	{
		FadeIn,
		Delay,
		FadeOut
	}
	
	protected SplashScreenState State;
	
	public AnimationCurve FadeInCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
	public float Delay = 2.5f;
	public AnimationCurve FadeOutCurve = AnimationCurve.EaseInOut(0f, 1f, 1f, 0f);
	
	protected float StartTime;
	
	void Start ()
	{
		State = SplashScreenState.FadeIn;
		// DontDestroyOnLoad keeps the splash alive through LoadLevel(1), so it can fade out over
		// the new level.
		StartTime = Time.timeSinceLevelLoad;
		
		// Flag to protect over levels
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		// State machine
		switch(State)
		{
			// Step one, fade in
			case SplashScreenState.FadeIn:
			{
				renderer.material.color = Color.Lerp(Color.clear, Color.white, FadeInCurve.Evaluate(Time.timeSinceLevelLoad - StartTime));
				
				// Exact equality needs the curve to reach 1. The default curve clamps to its last
				// key after 1 second.
				if(renderer.material.color == Color.white)
				{
					State = SplashScreenState.Delay;
					StartTime = 0f; // the level loaded below starts its clock again
					
					// Just stop here yo
					Application.LoadLevel(1);
				}
				break;
			}
			
			// Step two, waffle a bit...
			case SplashScreenState.Delay:
			{
				// Counted on the new level's clock, since StartTime was zeroed.
				if(Time.timeSinceLevelLoad > StartTime + Delay)
				{
					State = SplashScreenState.FadeOut;
					StartTime = Time.timeSinceLevelLoad;
				}
				break;
			}
			
			// Step three, fade out
			case SplashScreenState.FadeOut:
			{
				renderer.material.color = Color.Lerp(Color.clear, Color.white, FadeOutCurve.Evaluate(Time.timeSinceLevelLoad - StartTime));
				
				// Likewise, the fade-out curve must end at exactly 0.
				if(renderer.material.color == Color.clear)
				{
					Destroy(gameObject);
				}
				break;
			}
		}
	}
}
