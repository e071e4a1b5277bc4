/*
 * Drives one pooled ninja. EnableMe and DisableMe reset it when GameController hands it out or
 * takes it back. While alive it runs left each physics step, and a RocketNinja also fires missiles
 * once it is on screen. A bullet or laser hit calls StartDeath, which scores it, hides the run
 * animation and plays the death one. After DeathDuration, or once it passes OffScreenLeftX,
 * RecycleMe returns it to GameController.
 */
using UnityEngine;

public class EnemyScript : MonoBehaviour 
{
    public GameController GameControlScript;

    public EnemyType Type = EnemyType.Ninja;
    public float Value = 100.0f;
    public float RunSpeed = 100.0f;

    public GameObject MissilePrefab;
    public Transform MissileSpawnPoint;
    public float MissileDelay = 1.5f;

    public AnimationSequence2D DefaultAnimation;
    public AnimationSequence2D OnDeathAnimation;
    public AudioSource OnDeathAudio;
    public float DeathDuration = 1.0f;

    /// <summary>
    /// The ninja has three states: Alive (running), Dying (death animation playing), or neither
    /// (pooled and idle).
    /// </summary>
    protected bool Alive = false;
    protected bool Dying = false;
    protected bool HasStruck = false;

    protected float DeathTime;
    protected float NextMissileTime;

    // screen edges in world units, past which the ninja is off the screen
    protected float ScreenRightX = 512f;
    protected float OffScreenLeftX = -640f;

    //======================================================
    public void OnPlayerHit()
    {
        // it has struck Jack once and cannot strike him again
        HasStruck = true;
        // Alive stays true, so after striking Jack the ninja keeps running, harmless, until it
        // leaves the screen.
        collider.enabled = false;
    }

    //======================================================
    public bool StartDeath(bool Rewarded)
    {
        // This guard makes death happen once. A second hit returns false, so callers don't consume
        // a projectile for it.
        if (Alive == false) { return false; }

        Alive = false;
        Dying = true;
        // DeathTime is an absolute level time that MonitorDeath compares against.
        DeathTime = Time.timeSinceLevelLoad + DeathDuration;

        collider.enabled = false;

        if (Rewarded)
        {
            // The value is rounded to whole points, so 100.0 gives 100.
            GameControlScript.AddPoints(Mathf.RoundToInt(Value));
            GameControlScript.Collect_Ninja();
        }

        if (OnDeathAudio != null) { OnDeathAudio.Play(); }

        if (DefaultAnimation != null)
        {
            DefaultAnimation.Stop();
            DefaultAnimation.renderer.enabled = false;
        }

        if (OnDeathAnimation != null)
        {
            OnDeathAnimation.renderer.enabled = true;
            OnDeathAnimation.Initialise();
        }

        return true;
    }

    //======================================================
    public void EnableMe()
    {
        Alive = true;
        Dying = false;
        HasStruck = false;

        // a rocket ninja fires as soon as it is on screen, then at intervals
        NextMissileTime = Time.timeSinceLevelLoad;

        if (DefaultAnimation != null)
        {
            DefaultAnimation.renderer.enabled = true;
            DefaultAnimation.Play();
        }

        if (OnDeathAnimation != null) { OnDeathAnimation.renderer.enabled = false; }

        collider.enabled = true;
    }

    //======================================================
    public void DisableMe()
    {
        Alive = false;
        Dying = false;

        if (DefaultAnimation != null)
        {
            DefaultAnimation.Stop();
            DefaultAnimation.renderer.enabled = false;
        }

        if (OnDeathAnimation != null)
        {
            OnDeathAnimation.Stop();
            OnDeathAnimation.renderer.enabled = false;
        }

        collider.enabled = false;
    }

    //======================================================
    void RecycleMe()
    {
        GameControlScript.RecycleEnemy(gameObject);
    }

    //======================================================
    bool MonitorMovement()
    {
        if (Alive == false) { return false; }

        // run at Jack, on top of the ground scrolling beneath
        transform.Translate(-RunSpeed * Time.deltaTime, 0, 0);

        return true;
    }

    //======================================================
    bool MonitorMissiles()
    {
        if (Type != EnemyType.RocketNinja) { return false; }
        if (MissilePrefab == null) { return false; }

        if (Alive == false || HasStruck == true) { return false; }

        // Missiles are held back until the ninja has come within ScreenRightX.
        if (transform.position.x > ScreenRightX) { return false; }

        if (Time.timeSinceLevelLoad < NextMissileTime) { return false; }

        // The delay restarts only when a missile is fired, so after EnableMe the first missile
        // comes on the first step the ninja is on screen.
        NextMissileTime = Time.timeSinceLevelLoad + MissileDelay;

        FireMissile();

        return true;
    }

    //======================================================
    GameObject FireMissile()
    {
        Vector3 SpawnPos = transform.position;

        if (MissileSpawnPoint != null)
        {
            SpawnPos = MissileSpawnPoint.position;
        }

        GameObject Obj = (GameObject)Instantiate(MissilePrefab, SpawnPos, Quaternion.identity);
        // The missile takes the ninja's parent, the ground piece, so it scrolls with the ground.
        Obj.transform.parent = transform.parent;

        Obj.GetComponent<PickupControlTwo>().GameControlScript = GameControlScript;

        return Obj;
    }

    //======================================================
    bool MonitorDeath()
    {
        if (Dying == false) { return false; }

        // A dying ninja no longer runs but still scrolls with its parent. It is recycled once the
        // death time has passed.
        if (Time.timeSinceLevelLoad > DeathTime)
        {
            RecycleMe();
        }

        return true;
    }

    //======================================================
    bool MonitorScreen()
    {
        if (Alive == false && Dying == false) { return false; }

        // Dying ninjas are checked too, so one that scrolls off before its death ends is recycled
        // early.
        if (transform.position.x < OffScreenLeftX)
        {
            RecycleMe();
            return false;
        }

        return true;
    }

    //======================================================
    protected bool OnProjectileHit(ProjectileType Projectile)
    {
        // Only bullets and lasers kill and reward. Any other type returns false and leaves the
        // ninja alive.
        switch (Projectile)
        {
            case ProjectileType.Bullet:
            case ProjectileType.Laser:
                return StartDeath(true);

            default:
                // missiles and stars of its own side pass it by
                return false;
        }
    }

    //======================================================
    void FixedUpdate()
    {
        MonitorMovement();
        MonitorMissiles();
        MonitorDeath();
        MonitorScreen();
    }

    //======================================================
    void OnTriggerEnter(Collider other)
    {
        // Triggers are ignored while the ninja is dying or pooled.
        if (Alive == false) { return; }

        switch (other.tag)
        {
            case "Projectile":
                // Anything tagged "Projectile" counts as a bullet and is consumed only if it
                // actually killed. A LaserBeam is never consumed here.
                if (OnProjectileHit(ProjectileType.Bullet))
                {
                    other.GetComponent<PickupControlTwo>().StartDeath();
                }
                break;

            case "LaserBeam":
                OnProjectileHit(ProjectileType.Laser);
                break;
        }
    }
}
