using UnityEngine;

/// <summary>
/// Tints the renderer from Colour0 toward Colour1 along OpeningLerp, then along EndingLerp once
/// EndObject is called. At the end it either dies or pauses.
/// </summary>
public class DisplayObject : MonoBehaviour
{
	public AnimationCurve OpeningLerp = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	public AnimationCurve EndingLerp = AnimationCurve.Linear(0f, 1f, 1f, 0f);
	
	public Color Colour0 = Color.white;
	public Color Colour1 = Color.white;
	public AnimationSequence2D AnimSequence;
	public ParticleSystem Particles;
	
	public bool InheritTerrainVelocity = true;
	
	public Vector3 Velocity = Vector3.zero;
	
	public bool StartPaused;
	public bool RenderingOffAtEnd;
	public bool RenderingOffAtStart;
	public bool AnimationOffAtEnd;
	public bool AnimationOffAtStart;
	public bool ParticlesOffAtEnd;
	public bool ParticlesOffAtStart;
	public bool DieAtEnd = true;
	
	protected float fLifeStart;
	protected bool bPaused;
	protected bool bEnding;
	
	// Set the start and end time off lifespan, with start of ending being useful to terminate animations
	public bool EndObject()
	{
		// Repeat calls return false and do not restart the ending clock.
		if(bEnding)
			return false;
		
		bEnding = true;
		// fLifeStart is reused as the ending start, so EndingLerp is evaluated from 0.
		fLifeStart = Time.timeSinceLevelLoad;
		
		if(ParticlesOffAtEnd && Particles != null)
			Particles.Stop();
		
		return true;
	}
	
	/// <summary>
	/// Clears pause and ending and restarts the opening clock, so a paused object can run again.
	/// </summary>
	public void ResetTheObject()
	{
		bPaused = false;
		bEnding = false;
		renderer.enabled = true;
		fLifeStart = Time.timeSinceLevelLoad;
		
		if(AnimSequence != null)
			AnimSequence.enabled = true;
	}
	
	// false if paused
	public bool MonitorLife()
	{
		if(bPaused)
			return false;
		
		// The opening runs until EndObject. The ending finishes once elapsed time passes the last
		// EndingLerp key, 1 second for the default curve.
		if(!bEnding)
		{
			// Run opening lerp
			renderer.material.color = Color.Lerp(Colour0, Colour1, OpeningLerp.Evaluate(Time.timeSinceLevelLoad - fLifeStart));
		}
		else
		{
			// Run ending lerp
			renderer.material.color = Color.Lerp(Colour0, Colour1, EndingLerp.Evaluate(Time.timeSinceLevelLoad - fLifeStart));
			
			// Check to see if it's done
			if(Time.timeSinceLevelLoad >= fLifeStart + EndingLerp.keys[EndingLerp.length - 1].time)
			{
				// Time to die
				if(DieAtEnd)
				{
					// Destroy is deferred to the end of the frame, so the switches below still
					// run.
					Destroy(gameObject);
				}
				else
					bPaused = true;
				
				// Disable things in the end?
				if(RenderingOffAtEnd)
					renderer.enabled = false;
				
				if(AnimationOffAtEnd && AnimSequence != null)
					AnimSequence.enabled = false;
			}
		}
		
		// Also returns true on the frame the ending finishes.
		return true;
	}

	void Awake ()
	{
		fLifeStart = Time.timeSinceLevelLoad;
		
		// Find terrain inheritance baby
		if(InheritTerrainVelocity)
		{
			var Obj = GameObject.FindWithTag("TerrainControl");
			// Needs an object tagged TerrainControl when inheriting. Only x is taken.
			Velocity.x = Obj.GetComponent<TerrainControllerTwo>().ForegroundSpeed;
		}
		
		renderer.material.color = Colour0;
	}
	
	void Start()
	{
		if(StartPaused)
		{
			// While paused, MonitorLife returns early, so the colour stays at Colour0 from Awake
			// until ResetTheObject.
			bPaused = true;
		}
		
		if(RenderingOffAtStart)
			renderer.enabled = false;
		
		if(AnimationOffAtStart && AnimSequence != null)
			AnimSequence.enabled = false;
		
			
		if(ParticlesOffAtStart && Particles != null)
			Particles.Stop();
	}
	
	// Update is called once per frame
	void Update ()
	{
		MonitorLife();
	}
	
	// Update is called physics (Translations)
	void FixedUpdate ()
	{
		
	}
}
