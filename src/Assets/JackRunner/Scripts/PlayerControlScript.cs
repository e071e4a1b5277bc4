/*
 * Controls the running player. It reads touch or mouse input to jump, aim and fire, and tracks
 * health with a short invincibility window after each hit. It also reacts to collisions with
 * enemies, obstacles, missiles, grenades and the boss. SetAnimation hides the current animation
 * renderer before showing the next one, and entering or leaving the boss animation mirrors the
 * crosshair bounds and swaps the normal gun for the boss gun. Start must run first, because it
 * finds the GameController and the crosshair, sets the first animation and fills health.
 */
using UnityEngine;

public class PlayerControlScript : MonoBehaviour 
{
	public GameController GameControlScript;
	public GunComponent GunScript;
	public GunComponent BossGunScript;

	protected float StartTime = 0;
	public Transform TouchLookAt;
	public MeshRenderer ArmObject;
	public MeshRenderer BossArmObject;
	public MeshRenderer UltiArmObject;
	public GameObject LaserBeamObject;
	public GameObject LaserBeamOverlay;

    public MeshRenderer RunningAnimation;
    public MeshRenderer DyingAnimation;
    public MeshRenderer BossAnimation;
    public MeshRenderer ChargingAnimation;
    public MeshRenderer UltimateShotAnimation;
    public MeshRenderer PowerupAnimation; 

    public MeshRenderer DefaultShadow;
    public MeshRenderer BossShadow;
    public ShadowComponent ShadowScript;

    public float AutoPilotTutorialX;
    public float AutoPilotTutorialDuration;
    public float AutoPilotBossX;
    public float AutoPilotBossDuration;

    public AudioSource JumpSound;
    public AudioSource ImpactSound;
    public AudioSource UltimateShotSound;
    public AudioSource RapidRunnerSound;

	public ParticleSystem PowerUpParticles;

	/// <summary>
	/// Evaluated in seconds since the last hit. Its value blends from NormalColour at 0 towards
	/// DeathColour at 1.
	/// </summary>
	public AnimationCurve InjuryCurve = AnimationCurve.Linear(0, 0, 1, 1);
	public Color NormalColour = Color.white;
	public Color DeathColour = Color.red;
	public float InvincibilityDuration;
	public AnimationCurve ArmBounceCurve;
    public float DeathDelay = 5;

	public string InputButton = "Fire1";
	public int MaxHealth = 6;
	public Vector3 JumpForce = Vector3.zero;
    public AnimationCurve JumpCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public float JumpScale = 10.0f;

    /// <summary>
    /// The animation state and the renderer that shows it; SetAnimation changes both together.
    /// </summary>
    protected JackAnimation CurrentAnim;
    protected MeshRenderer CurrentAnimObject;

    protected bool Alive = true;
	protected float DeathTime;

    protected int CurrentHealth;

    /// <summary>
    /// Set by a hit and cleared by CalculateMovement once InvincibilityEndTime passes. While it is
    /// set, further hits are ignored.
    /// </summary>
    protected bool IsInvincible = false;
    protected float ImpactTime;
    protected float InvincibilityEndTime;
    protected bool CanJump = true;

	/// <summary>
	/// These fields describe a timed glide of the player's x from AutoPilotStartX to
	/// AutoPilotTargetX. In boss mode the glide moves the crosshair's x as well.
	/// </summary>
	protected bool AutoPilotEnabled = false;
    protected bool AutoPilotBossMode = false;
	protected float AutoPilotStartTime;
	protected float AutoPilotEndTime;
    protected float AutoPilotStartX;
    protected float AutoPilotTargetX;

    protected bool AnimateCrosshair = false;
    protected float AnimateCrosshairStartTime;
    protected float AnimateCrosshairEndTime;
    protected float AnimateCrosshairStartX;
    protected float AnimateCrosshairTargetX;

	/// <summary>
	/// Set by Jump and cleared only when the player collides with something tagged GroundTrigger.
	/// </summary>
	protected bool IsJumping = false;
	protected bool BossControlScheme = false;

    protected bool SpawnedStats = false;

    protected float JumpStartHeight;
    protected float JumpStartTime;

	protected int  AimTouchID = -1;

    //======================================================
    public bool SetAnimation(JackAnimation NewAnim)
    {
        // Returns false and changes nothing if the animation is already current or the player is
        // dying, so Dying can never be left. An animation without a case below keeps the current
        // renderer, which is hidden and then shown again. This requires Start to have set
        // CurrentAnimObject.
        if (CurrentAnim == NewAnim) { return false; }
        if (CurrentAnim == JackAnimation.Dying) { return false; }

        CurrentAnimObject.renderer.enabled = false;

        switch (NewAnim)
        {
            case JackAnimation.Running:
                CurrentAnimObject = RunningAnimation;
                break;
            case JackAnimation.Dying:
                CurrentAnimObject = DyingAnimation;
                break;
            case JackAnimation.Charging:
                CurrentAnimObject = ChargingAnimation;
                break;
            case JackAnimation.BossRunning:
                CurrentAnimObject = BossAnimation;			
                break;
            case JackAnimation.UltimateShot:
                CurrentAnimObject = UltimateShotAnimation;
                break;
        }

		// Entering boss mode negates the crosshair boundary's x and width to mirror it across x =
		// 0, and leaving boss mode negates them again to undo this. For example, x 2 and width 10
		// become -2 and -10, then 2 and 10 again. Both checks run before CurrentAnim is updated,
		// so they compare against the old state.
		if (NewAnim == JackAnimation.BossRunning)
		{
			CursorFollowScript script = TouchLookAt.GetComponent<CursorFollowScript>();
			script.WorldBoundaries.x = -script.WorldBoundaries.x;
            script.WorldBoundaries.width = -script.WorldBoundaries.width;
            script.UseLeftBoundary = true;
			
			GunScript.Hide ();
			BossGunScript.Show ();

            DefaultShadow.enabled = false;
            BossShadow.enabled = true;
		}
		if (CurrentAnim == JackAnimation.BossRunning)
		{
			CursorFollowScript script = TouchLookAt.GetComponent<CursorFollowScript>();
			script.WorldBoundaries.x = -script.WorldBoundaries.x;
            script.UseLeftBoundary = false;
            script.WorldBoundaries.width = -script.WorldBoundaries.width;
			
			GunScript.Show ();
			BossGunScript.Hide ();

            DefaultShadow.enabled = true;
            BossShadow.enabled = false;
		}

        CurrentAnim = NewAnim;
        CurrentAnimObject.renderer.enabled = true;

        // Every switch restarts the new animation from its first frame.
        AnimationSequence2D Anim = CurrentAnimObject.GetComponent<AnimationSequence2D>();		
		Anim.RestartAnimation();
		Anim.Play ();

        return true;
    }


    //======================================================
    public bool GetLifeStatus() { return Alive; }

    //======================================================
    bool CalculateMovement()
    {
        // Ends invincibility when its time is up. While autopilot runs, it places the player on
        // the glide and returns false; otherwise it returns true.
        if (IsInvincible == true)
        {
            if (Time.timeSinceLevelLoad > InvincibilityEndTime)
            {
                IsInvincible = false;
                CurrentAnimObject.renderer.material.SetColor("_Color", Color.white);
            }
        }

        if (AutoPilotEnabled == true)
        {            
            // The fraction of the glide that has elapsed. For example, a glide from 10 s to 12 s
            // gives 0.5 at 11 s, so x is halfway. Mathf.Lerp clamps this fraction, so after the
            // end x stays at the target.
            float Ratio = (Time.timeSinceLevelLoad - AutoPilotStartTime) / (AutoPilotEndTime - AutoPilotStartTime);
            
            Vector3 NewPosition = transform.position;
            NewPosition.x = Mathf.Lerp(AutoPilotStartX, AutoPilotTargetX, Ratio);
            transform.position = NewPosition;

            if (AutoPilotBossMode == true)
            {
                NewPosition = TouchLookAt.transform.position;
                NewPosition.x = Mathf.Lerp(AnimateCrosshairStartX, AnimateCrosshairTargetX, Ratio);
                TouchLookAt.transform.position = NewPosition;
            }

            // The last autopilot frame has already clamped x to the target when the crosshair goes
            // back to following input.
            if (Time.timeSinceLevelLoad > AutoPilotEndTime)
            {
                AutoPilotEnabled = false;
                TouchLookAt.GetComponent<CursorFollowScript>().enabled = true;
            }
            
            return false;
        }

        return true;
    }

    //======================================================
    void KillMe()
    {
		// Runs only once per life, because it clears Alive. It zeroes health, switches to the
		// Dying animation (which cannot be changed afterwards) and tells the controller that the
		// player died.
		if (Alive) 
		{	
			CurrentHealth = 0;
			GameControlScript.UpdateHealthDisplay( CurrentHealth );
		
			Alive = false;
			DeathTime = Time.timeSinceLevelLoad;
			SetAnimation(JackAnimation.Dying);
			
			GunScript.Hide();
            DefaultShadow.enabled = false;
            BossShadow.enabled = false;

			GameControlScript.PlayerIsDead();
		}
    }
    //======================================================
    public bool ImpactPlayer()
    {
        // Hits are ignored while the player is invincible, dead or charging. Otherwise health
        // drops by one and an invincibility window of InvincibilityDuration seconds starts.
        // Returns true only when the player is hurt and survives. The fatal hit returns false and
        // skips the last-impact time and the multiplier reset.
        if ((IsInvincible == true) || (Alive == false))
        {
            return false;
        }

        if (CurrentAnim == JackAnimation.Charging)
        {
            return false;
        }

        CurrentHealth--;
        GameControlScript.UpdateHealthDisplay(CurrentHealth);

        IsInvincible = true;
        ImpactTime = Time.timeSinceLevelLoad;
        InvincibilityEndTime = Time.timeSinceLevelLoad + InvincibilityDuration;


        ImpactSound.Play();

        if (CurrentHealth <= 0)
        {
            KillMe();
            return false;
        }

        GameControlScript.SetLastImpactTime(Time.timeSinceLevelLoad);
        GameControlScript.ResetMultiplier();

        return true;
    }

    //======================================================
    public void AddHealth(int value)
    {
        // Health is clamped to 0..MaxHealth; for example, with MaxHealth 6, health 5 plus 3 gives
        // 6.
        CurrentHealth = Mathf.Clamp(CurrentHealth + value, 0, MaxHealth);
        GameControlScript.UpdateHealthDisplay(CurrentHealth);
    }

    //======================================================
    void MonitorColour()
    {
        // While invincible, tints the body and the visible arm by the injury curve. It tints the
        // normal and ultimate arms when the normal arm renderer is on, and the boss arm otherwise.
        // Outside that window every part is reset to NormalColour.
        if (IsInvincible == true)
        {
            float Ratio = InjuryCurve.Evaluate(Time.timeSinceLevelLoad - ImpactTime);
            Color NewColour = Color.Lerp(NormalColour, DeathColour, Ratio);

            CurrentAnimObject.renderer.material.SetColor("_Color", NewColour);
            if (ArmObject.renderer.enabled == true) 
			{
				ArmObject.renderer.material.SetColor("_Color", NewColour);
				UltiArmObject.renderer.material.SetColor("_Color", NewColour);
			}
			else
			{
				BossArmObject.renderer.material.SetColor("_Color", NewColour);
			}
        }
        else
        {
            CurrentAnimObject.renderer.material.SetColor("_Color", NormalColour);
            ArmObject.renderer.material.SetColor("_Color", NormalColour);
            BossArmObject.renderer.material.SetColor("_Color", NormalColour);
			UltiArmObject.renderer.material.SetColor("_Color", NormalColour);
        }
    }

    //======================================================
    public void EnableTutorialControls()
    {
        // Starts a non-boss glide from the current x to AutoPilotTutorialX; the crosshair keeps
        // following input.
        AutoPilotEnabled = true;
        AutoPilotBossMode = false;
        AutoPilotStartTime = Time.timeSinceLevelLoad;
        AutoPilotEndTime = Time.timeSinceLevelLoad + AutoPilotTutorialDuration;
        AutoPilotStartX = transform.position.x;
        AutoPilotTargetX = AutoPilotTutorialX;
    }

	//======================================================
	public void EnableBossControls()
	{
		// Starts a boss-mode glide to AutoPilotBossX and takes the crosshair away from input. The
		// glide moves the crosshair to its mirror image over the same time, for example from x 4
		// to x -4.
		AutoPilotEnabled = true;
        AutoPilotBossMode = true;
		AutoPilotStartTime = Time.timeSinceLevelLoad;
		AutoPilotEndTime = Time.timeSinceLevelLoad + AutoPilotBossDuration;
        AutoPilotStartX = transform.position.x;
        AutoPilotTargetX = AutoPilotBossX;

		TouchLookAt.GetComponent<CursorFollowScript>().enabled = false;
        AnimateCrosshair = true;
        AnimateCrosshairStartX = TouchLookAt.transform.position.x;
        AnimateCrosshairTargetX = -AnimateCrosshairStartX;	
	}

	//======================================================
	public void DisableBossControls()
	{
		// Uses the same glide as entering boss mode, but back to AutoPilotTutorialX. The crosshair
		// is again mirrored from wherever it stands.
		AutoPilotEnabled = true;
		AutoPilotBossMode = true;
		AutoPilotStartTime = Time.timeSinceLevelLoad;
		AutoPilotEndTime = Time.timeSinceLevelLoad + AutoPilotBossDuration;
		AutoPilotStartX = transform.position.x;
		AutoPilotTargetX = AutoPilotTutorialX;
		
		TouchLookAt.GetComponent<CursorFollowScript>().enabled = false;
        AnimateCrosshair = true;
        AnimateCrosshairStartX = TouchLookAt.transform.position.x;
        AnimateCrosshairTargetX = -AnimateCrosshairStartX;	
	}

    //======================================================
    public void EnableLaserBeam()
    {
        // Blocks jumping, shows the ultimate-shot animation and turns on the laser beam's
        // renderers and collider. DisableLaserBeam reverses each of these steps.
        CanJump = false;

        SetAnimation( JackAnimation.UltimateShot );

        LaserBeamObject.renderer.enabled = true;
        LaserBeamOverlay.renderer.enabled = true;
        LaserBeamObject.collider.enabled = true;

		GunScript.Disable ();
		UltiArmObject.renderer.enabled = true;

        UltimateShotSound.Play();
    }

    //======================================================
    public void DisableLaserBeam()
    {
        CanJump = true;

        SetAnimation(JackAnimation.Running);

        LaserBeamObject.renderer.enabled = false;
        LaserBeamOverlay.renderer.enabled = false;
        LaserBeamObject.collider.enabled = false;

		GunScript.Enable ();
		UltiArmObject.renderer.enabled = false;

        UltimateShotSound.Stop();
    }

    //======================================================
    public void EnableCharge()
    {
        // While charging, hits are ignored, touched enemies and obstacles are killed, and Update
        // skips jumping and firing.
        SetAnimation(JackAnimation.Charging);

		GunScript.Hide();
        CanJump = false;

        RapidRunnerSound.Play();
    }

    //======================================================
    public void DisableCharge()
    {
        SetAnimation(JackAnimation.Running);

		GunScript.Show();
        CanJump = true;

        RapidRunnerSound.Stop();
    }

    //======================================================
    public void EnableDoubleTap()
    {
        // EnableDoubleTap and DisableDoubleTap scale ReloadTime and must be called in pairs. For
        // example, 0.4 becomes 0.2 and then 0.4 again, while two enables in a row would give 0.1.
        GunScript.ReloadTime *= 0.5f;
    }
    //======================================================
    public void DisableDoubleTap()
    {
        GunScript.ReloadTime *= 2.0f;
    }

	//======================================================
	public void ShowPowerupAnimation()
	{
		PowerupAnimation.enabled = true;

		AnimationSequence2D Anim = PowerupAnimation.GetComponent<AnimationSequence2D>();		
		Anim.RestartAnimation();
		Anim.Play ();
	}

	//======================================================
    protected void Jump()
    {
        // VelocityChange adds JumpForce directly to the velocity regardless of mass. The shadow
        // starts its own jump curve at the same moment.
        rigidbody.AddForce(JumpForce, ForceMode.VelocityChange);
        IsJumping = true;
        ShadowScript.StartJumpCurve();

        JumpSound.Play();
    }
	

	//======================================================
	void Awake () 
	{

	}
	

	//======================================================
	void  Start () 
	{
        // Requires objects tagged GameController and Crosshair in the scene. The controller found
        // here is passed on to both guns and to the pickup collector.
        GameControlScript = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		GunScript.GameControlScript = GameControlScript;
		BossGunScript.GameControlScript = GameControlScript;
		GetComponent<PickupCollectionScript>().GameControlScript = GameControlScript;
		TouchLookAt = GameObject.FindWithTag("Crosshair").transform;

		StartTime = Time.timeSinceLevelLoad;
		CurrentAnim = JackAnimation.Running;
		CurrentAnimObject = RunningAnimation;
        CurrentHealth = MaxHealth;
        GameControlScript.UpdateHealthDisplay(MaxHealth);        
	}
	

	//======================================================
	void Update () 
	{
		// Each frame, unless the game is paused, this advances the autopilot, bobs the arm, reads
		// jump input, then aims and fires.
		if (GameControlScript.IsPaused == true) {return;}

        CalculateMovement();

        AnimationSequence2D Anim = CurrentAnimObject.GetComponent<AnimationSequence2D>();
        float AnimRatio = (float)Anim.GetAnimationPosition();
        // Arm height follows the current animation's progress; for example, a curve value of 0.6
        // puts the arm at 0.6 times 5 minus 2, which is 1.
        float ArmBounce = ArmBounceCurve.Evaluate(AnimRatio) * 5 - 2;

        switch(CurrentAnim)
        {
            case JackAnimation.Running:
            case JackAnimation.Jumping: 
            case JackAnimation.UltimateShot:
			{
                Vector3 NewPos = ArmObject.transform.localPosition;
                NewPos.y = ArmBounce;
                ArmObject.transform.localPosition = NewPos;
			}
                break;

            case JackAnimation.BossRunning:
			{
                Vector3 NewPos = BossArmObject.transform.localPosition;
                NewPos.y = ArmBounce;
                BossArmObject.transform.localPosition = NewPos;
			}
                break;

        }


        // Charging skips both jumping and firing for this frame.
        if (CurrentAnim == JackAnimation.Charging) { return; }
        if (IsJumping == false)
        {
            if (CanJump == true)
            {
                // On phones, a new touch in the lower half of the screen makes the player jump: on
                // the left half normally, and on the right half in boss mode. The break leaves the
                // for loop, not the switch, so at most one jump happens per frame.
                switch (Application.platform)
                {
                case RuntimePlatform.Android:
                        case RuntimePlatform.IPhonePlayer:
				
					for(int i=0; i<Input.touchCount; i++)
					{
						if ( Input.touches[i].phase != TouchPhase.Began) {continue;}
						
						Vector2 normalScreenPos 		= Camera.main.ScreenToViewportPoint(Input.touches[i].position);
						
						if (normalScreenPos.y < 0.5f)
						{
							if (CurrentAnim == JackAnimation.BossRunning)
							{
								if (normalScreenPos.x > 0.5f)
								{
									Jump();
									break;
								}
							}
							else
							{
								if (normalScreenPos.x < 0.5f)
								{
									Jump();
									break;
								}
							}
						}
					}
                    break;

                    default:
                        if (Input.GetButtonDown("Jump"))
                        {
                            Jump();
                        }
                        break;
                }
            }
        }

		// On phones any touch, new or held, aims and fires. In boss mode a touch on the left half
		// uses the boss gun; a touch on the right half uses the normal gun. The first matching
		// touch ends the loop. On other platforms the active gun follows the crosshair every frame
		// and fires while the left mouse button is held.
		switch(Application.platform)
		{
            case RuntimePlatform.Android:
                        case RuntimePlatform.IPhonePlayer:
				
				if (Input.touchCount == 0) { return;}
				
				for(int i=0; i<Input.touchCount; i++)
				{
					Vector2 normalScreenPos 		= Camera.main.ScreenToViewportPoint(Input.touches[i].position);
					
					if (CurrentAnim == JackAnimation.BossRunning && normalScreenPos.x < 0.5f)
					{
						BossGunScript.RotateObject(TouchLookAt.transform.position);
						BossGunScript.FireProjectile();
						break;
					}

					if (normalScreenPos.x > 0.5f)
               		{
                       	GunScript.RotateObject( TouchLookAt.transform.position );
                       	GunScript.FireProjectile();
						break;
                    }
				}
			
			break;
			
			default:
				
                    if (CurrentAnim == JackAnimation.BossRunning)
                    {
                    	BossGunScript.RotateObject( TouchLookAt.transform.position);

                    	if (Input.GetMouseButton(0))
                    	{
                        	BossGunScript.FireProjectile();
                    	}
                    }
                    else
                    {
                    	GunScript.RotateObject( TouchLookAt.transform.position );

                    	if (Input.GetMouseButton(0))
                    	{
                        	GunScript.FireProjectile();
                    	}
                    }
          
                    break;
		}
	


	}

	//======================================================
	void FixedUpdate()
    {
        MonitorColour();

        if (rigidbody.IsSleeping()) { rigidbody.WakeUp(); }

        // After death, once the player has landed, vertical position is frozen and collisions are
        // turned off. The detectCollisions check makes this happen only once.
        if (Alive == false && IsJumping == false)
        {
            if (rigidbody.detectCollisions == true)
            {
                rigidbody.constraints = rigidbody.constraints | RigidbodyConstraints.FreezePositionY;
                rigidbody.detectCollisions = false;
            }
        }
    }



    //======================================================
    void OnCollisionEnter(Collision collision)
    {
        // A ground contact ends the jump. An enemy is always told of the hit, then dies if the
        // player is charging and otherwise hurts the player. Touching the boss gives it the
        // victory and kills the player. A grenade hurts the player and then starts its own death,
        // even when the hit was ignored.
        switch(collision.gameObject.tag)
        {
            case "GroundTrigger":
                IsJumping = false;
                break;

            case "Enemy":
                {
                    EnemyScript enemyScript = collision.gameObject.GetComponent<EnemyScript>();
                    enemyScript.OnPlayerHit();

                    if (CurrentAnim == JackAnimation.Charging)
                    {
                        enemyScript.StartDeath(true);
                    }
                    else
                    {
                        ImpactPlayer();
                    }
                }
            break;

            case "Panda":
                {
                    BossScript script = collision.gameObject.GetComponent<BossScript>();
                    script.OnVictory();
                    
                    KillMe();
                }
                break;

			case "Grenade":
                {
                    ImpactPlayer();

                    PickupControlTwo Pickup = collision.gameObject.GetComponent<PickupControlTwo>();
                    Pickup.StartDeath();
                }
				break;
        }
    }


    //======================================================
    void OnTriggerEnter(Collider Other)
    {
        // Triggers are ignored once the player is dead.
        if (Alive == false) { return; }

        switch (Other.tag)
        {
            case "Missile":

                ImpactPlayer();

                // Relies on every collider tagged Missile or Obstacle carrying a PickupControlTwo.
                PickupControlTwo Pickup = Other.GetComponent<PickupControlTwo>();
                Pickup.StartDeath();
                break;

            case "Obstacle":
                {
                    PickupControlTwo PuControl = Other.GetComponent<PickupControlTwo>();

                    // Landing on an obstacle while jumping and not rising (vertical velocity at
                    // most 0) destroys it for points. Value is truncated here, so 1.6 gives 1.
                    if (IsJumping == true)
                    {
                        if (rigidbody.velocity.y <= 0.0f)
                        {
                            GameControlScript.AddPoints((int)PuControl.Value);
                            PuControl.StartDeath();
                            GameControlScript.Collect_Obstacle();
                            break;
                        }
                    }

                    // Otherwise a charge destroys the obstacle for points. Without a charge the
                    // player is hurt, and the obstacle's collider is turned off so the same
                    // obstacle cannot trigger again.
                    if (CurrentAnim == JackAnimation.Charging)
                    {
                        GameControlScript.AddPoints((int)PuControl.Value);
                        PuControl.StartDeath();
                    }
                    else
                    {
                        ImpactPlayer();
                        Other.collider.enabled = false;
                    }
                }
                break;
        }
    }
}
