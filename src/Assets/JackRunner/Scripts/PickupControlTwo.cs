/*
 * Drives one pickup, obstacle or projectile that can be reused. OnEnable marks it alive and
 * restarts its lifetime clock, and FixedUpdate moves it. StartDeath swaps its normal visuals for
 * death effects, turns off its collider and schedules removal DeathDuration seconds later. When
 * that time passes, RecycleMe either destroys the object or hands it back to the GameController,
 * depending on Method. EnableMe and DisableMe switch the visuals, sounds and collider between the
 * live and hidden states.
 */
using UnityEngine;

public class PickupControlTwo : MonoBehaviour 
{
	public GameController GameControlScript;

	public PickUpMethod Method = PickUpMethod.Balloon;
	public bool IsProjectile;
	public bool DeathOnCollision = true;
	public bool DeathAfterTime = false;
	public float Value = 1.0f;
	public bool CanMove = false;

    public AnimationSequence2D DefaultAnimation;
    public ParticleSystem DefaultParticles;

    public MeshRenderer AdditionalDisplay;
    public AudioSource AdditionalNinjaSound;
    /// <summary>
    /// Makes the obstacle sound play only once per appearance; EnableMe and DisableMe clear it
    /// again.
    /// </summary>
    public bool AdditionalSoundPlayed = false;

    public AudioSource OnDeathAudio;
    public GameObject OnDeathDisplay;
    public ParticleSystem OnDeathParticles;
    public AnimationSequence2D OnDeathAnimation;

	protected float TimeStart;
	public Vector3 Velocity = Vector3.zero;
	/// <summary>
	/// Seconds after OnEnable before the object is recycled; this applies only when DeathAfterTime
	/// is set.
	/// </summary>
	public float MaxLife = 12;

	protected float DeathTime;
	public float DeathDuration = 1.0f;

    /// <summary>
    /// Cleared by StartDeath. Once it is false, movement stops and MonitorDeath waits for
    /// DeathTime.
    /// </summary>
    protected bool Alive = true;

	//======================================================
	public bool GetLiveStatus()
	{
		return Alive;
	}

	//======================================================
	bool MonitorMovement()
	{
		if(CanMove == false){ return false;}

		if(Alive == false){ return false;}

		transform.Translate( Velocity * Time.deltaTime );

		return true;
	}

	//======================================================
	void RecycleMe()
	{
        if (OnDeathAnimation != null) { OnDeathAnimation.Stop(); }

		// Projectiles are destroyed outright. The three powerups are also removed from the
		// controller's letter tracking before they are destroyed. Every other Method goes back to
		// the controller through RecycleObject.
		switch(Method)
		{
		case PickUpMethod.Projectile_Laser:
		case PickUpMethod.Projectile_Missile:
			Destroy ( gameObject );
			break;

		case PickUpMethod.Projectile_Grenade:
			rigidbody.isKinematic = true;
			Destroy ( gameObject );
			break;

		case PickUpMethod.Powerup_LaserGun:
		case PickUpMethod.Powerup_HatCharge:
		case PickUpMethod.Powerup_Companion:
            GameControlScript.LettersRemove( gameObject );
            Destroy( gameObject );
			break;

		default:
			GameControlScript.RecycleObject ( gameObject );	
			break;
        }
	}
    //======================================================
    bool MonitorDeath()
	{
		// Returns true while alive; after death it calls RecycleMe once the current time passes
		// DeathTime.
		if ( Alive) {return true;}
		
		if ( Time.timeSinceLevelLoad > DeathTime)
		{
			RecycleMe();
		}

		return false;
	}
	
	//======================================================
	public bool StartDeath()
	{
		// A call on an object that is already dead does nothing and returns false. If
		// DeathOnCollision is false, the death effects still play and the collider is still turned
		// off, but the object stays alive and is not scheduled for recycling.
		if ( Alive == false ) { return false; }

		if ( DeathOnCollision == true)
		{
			DeathTime = Time.timeSinceLevelLoad + DeathDuration;
			Alive = false;
		}
		
		if(OnDeathAudio != null)
		{
			OnDeathAudio.Play();
		}

        if (OnDeathDisplay != null)
        {
            // The spawned display is parented to this object's parent, so it stays where the
            // pickup was instead of moving with it.
            GameObject go = (GameObject)Instantiate(OnDeathDisplay, transform.position, Quaternion.identity);
            go.transform.parent = transform.parent;
        }

        if (OnDeathParticles != null)
        {
            OnDeathParticles.Play();
        }

        if (DefaultAnimation != null) { DefaultAnimation.renderer.enabled = false; }
        if (AdditionalDisplay != null) { AdditionalDisplay.enabled = false; }
        if (DefaultParticles != null) { DefaultParticles.Clear(); }

		if(OnDeathAnimation != null)
		{
            OnDeathAnimation.renderer.enabled = true;
			OnDeathAnimation.Initialise();
		}

        if (AdditionalDisplay != null) { AdditionalDisplay.enabled = false; }
        if (AdditionalNinjaSound != null) { AdditionalNinjaSound.Stop(); }

		collider.enabled = false;

		// A kinematic grenade no longer responds to physics forces while its death effects play.
		if(Method == PickUpMethod.Projectile_Grenade)
		{
			rigidbody.isKinematic = true;
		}

    	return true;
	}

	//======================================================
	public void EnableMe()
	{
        if (DefaultAnimation != null) { DefaultAnimation.renderer.enabled = true; }
        if (AdditionalDisplay != null) { AdditionalDisplay.enabled = true; }
        if (OnDeathAudio != null) { OnDeathAudio.enabled = true; }

        if (DefaultAnimation != null)
        {
            DefaultAnimation.renderer.enabled = true;
        }

        if (DefaultParticles != null) { DefaultParticles.Play(); }
        
        if (OnDeathAnimation != null) { OnDeathAnimation.renderer.enabled = false; }

        if (AdditionalNinjaSound != null) { AdditionalNinjaSound.enabled = true; }
        AdditionalSoundPlayed = false;

        collider.enabled = true;

        // Obstacles start with their animation stopped; Update plays it once they come within
        // range on x.
        if (Method == PickUpMethod.Obstacle)
        {
            DefaultAnimation.Stop();
        }
    }

	//======================================================
	public void DisableMe()
	{
        if (OnDeathAudio != null) { OnDeathAudio.enabled = false; }
        if (OnDeathParticles != null) { OnDeathParticles.Clear(); }

        if (DefaultAnimation != null) { DefaultAnimation.renderer.enabled = false; }
        if (DefaultParticles != null) { DefaultParticles.Clear(); }

		if(OnDeathAnimation != null)
		{
            OnDeathAnimation.renderer.enabled = false;
		}

        if (AdditionalNinjaSound != null) { AdditionalNinjaSound.enabled = false; }
        AdditionalSoundPlayed = false;

        collider.enabled = false;		
	}


	
	//======================================================
	void OnEnable()
	{
		// Each time the object is switched back on, it starts alive and its MaxLife count restarts
		// from now.
		Alive = true;
		TimeStart = Time.timeSinceLevelLoad;
	}
	
	//======================================================
	void OnDisable()
	{
	}
	
	//======================================================
	void Start () 
	{
	}

    //======================================================
    void Update()
    {
        // For obstacles, the animation and one play of the sound start once x drops below a
        // threshold. The threshold is 400 while the Companion_04 powerup is active and 100
        // otherwise.
        if(Method == PickUpMethod.Obstacle)
        {
            if(GameControlScript.GetCurrentPowerUp() == JackPowerup.Companion_04)
            {
                if (transform.position.x < 400f)
                {
                    DefaultAnimation.Play();
                    if (AdditionalSoundPlayed == false)
                    {
                        if (AdditionalNinjaSound != null) { AdditionalNinjaSound.Play(); }
                        AdditionalSoundPlayed = true;
                    }
                }
            }
            else
            {
                if (transform.position.x < 100f)
                {
                    DefaultAnimation.Play();
                    if (AdditionalSoundPlayed == false)
                    {
                        if (AdditionalNinjaSound != null) { AdditionalNinjaSound.Play(); }
                        AdditionalSoundPlayed = true;
                    }
                }
            }
        }
    }

	//======================================================
	void FixedUpdate () 
	{
		MonitorMovement();
		MonitorDeath();
		
		// This check does not depend on Alive. For example, an object enabled at 30 s with MaxLife
		// 12 is recycled on the first physics step after 42 s.
		if ( DeathAfterTime == true && Time.timeSinceLevelLoad > TimeStart + MaxLife)
		{
			RecycleMe();
		}
	}
	

	//======================================================
	void OnTriggerEnter( Collider other )
	{
		switch (Method)
		{
		// Only balloons respond here. A projectile hit starts the death of both the balloon and
		// the projectile and counts as a collected balloon; a laser beam hit kills only the
		// balloon. Value is rounded to whole points, so 1.6 gives 2.
		case PickUpMethod.Balloon:
			if (other.tag == "Projectile")
			{
				StartDeath();
				other.GetComponent<PickupControlTwo>().StartDeath();
				GameControlScript.AddPoints( Mathf.RoundToInt(Value));
				GameControlScript.Collect_Balloon(true);
			}
			else if (other.tag == "LaserBeam")
			{
				StartDeath();
				GameControlScript.AddPoints( Mathf.RoundToInt(Value));
			}
			break;

		}

	}


}
