using UnityEngine;

/// <summary>
/// Lerps colour along LifeSpanCurve, moves by Velocity each frame, and destroys itself after the
/// curve's last key time.
/// </summary>
public class DisplayTexture : MonoBehaviour
{
	public AnimationCurve LifeSpanCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	public Color Colour0 = Color.white;
	public Color Colour1 = Color.white;
	public bool InitialiseWithColour1 = true;
	public bool InheritTerrainVelocity = true;
	
	public Vector3 Velocity = Vector3.zero;
	
	protected float fLifeStart;
	
	// Lifespan of this object
	protected float fLifeSpan = 1f;
	
	
	// While Destroyed at end of lifespan
	void MonitorLife()
	{
		// Did you die yet
		if(Time.timeSinceLevelLoad - fLifeStart > fLifeSpan)
		{
			// Then why do you still exist!
			Destroy(gameObject);
		}
		
		// Animate the object over its lifespan using the provided two colours
		renderer.material.color = Color.Lerp(Colour0, Colour1, LifeSpanCurve.Evaluate(Time.timeSinceLevelLoad - fLifeStart));
		
		// Apply velocity to make it move now!
		transform.Translate(Velocity * Time.deltaTime);
	}

	void Awake ()
	{
		// This colour lasts only until the first MonitorLife, which lerps from Colour0.
		if(InitialiseWithColour1)
			renderer.material.color = Colour1;
		else
			renderer.material.color = Colour0;
	
		fLifeStart = Time.timeSinceLevelLoad;
		// The lifespan is the time of the curve's last key, 1 second by default. A curve with no
		// keys throws here.
		fLifeSpan = LifeSpanCurve.keys[LifeSpanCurve.length - 1].time;
		
		// Find terrain inheritance baby
		if(InheritTerrainVelocity)
		{
			var Obj = GameObject.FindWithTag("TerrainControl");
			Velocity.x = Obj.GetComponent<TerrainControllerTwo>().ForegroundSpeed;
		}
	}
	
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Destroy is deferred, so the final frame still recolours and moves.
		MonitorLife();
	}
	
	// Update is called physics (Translations)
	void FixedUpdate ()
	{
		
	}
}
