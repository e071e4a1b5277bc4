/*
 * Runs a timed boss fight. The boss eases in from OpeningPosition to DurationPosition along
 * OpeningLerp, then creeps right toward the player's x each physics step. After each AttackDelay
 * it throws a random laser, grenade or missile. Projectile hits knock it back left. Start tells
 * GameController the fight has begun. The fight stops advancing once the player is dead
 * (bVictory). Otherwise, when Duration runs out, bEnded is set, BossEnd is called and the boss
 * destroys itself. bStarted, bVictory and bEnded are shared by the Monitor methods to gate each
 * other.
 */
using UnityEngine;

public class BossScript : MonoBehaviour 
{
    public GameController GameControlScript;
    public PlayerControlScript PlayerScript;

    public float Duration = 5.0f;
    public bool CanSpawnMissile = false;
    public bool LaserOnly = false;

    public Vector3 OpeningPosition = new Vector3(-700f, -200f, 0f);
    public Vector3 DurationPosition = new Vector3(-420f, -200f, 0f);
    public AnimationCurve OpeningLerp = AnimationCurve.EaseInOut(0, 0, 1, 1);

    public float ApproachSpeed = 100.0f;
    public float KnockBackDistance = 30.0f;

    public float AttackDelay = 1.5f;
    public Transform ProjectileSpawnPoint;
    public GameObject LaserPrefab;
    public GameObject GrenadePrefab;
    public GameObject MissilePrefab;
    public Vector3 GrenadeThrowForce = new Vector3(300f, 400f, 0f);

    protected float StartTime = 0;
    protected bool bStarted = false;
    protected bool bVictory = false;
    protected bool bEnded = false;

    protected float NextAttackTime;

    //======================================================
    public void OnVictory()
    {
        // Jack is caught, the fight is over
        bVictory = true;
    }

    //======================================================
    bool MonitorMovement()
    {
        if (bVictory == true || bEnded == true) { return false; }

        // come on from the left, behind Jack
        if (bStarted == false)
        {
            transform.position = Vector3.Lerp(OpeningPosition, DurationPosition, OpeningLerp.Evaluate(Time.timeSinceLevelLoad - StartTime));
            // The entry lasts as long as the curve's last key time: 1 second for the default
            // EaseInOut(0,0,1,1).
            if (Time.timeSinceLevelLoad >= (OpeningLerp.keys[OpeningLerp.length - 1].time + StartTime))
            {
                bStarted = true;
                // Snapping to DurationPosition removes any gap left by the last frame, and the
                // first attack waits a full AttackDelay after arrival.
                transform.position = DurationPosition;
                NextAttackTime = Time.timeSinceLevelLoad + AttackDelay;
            }

            return false;
        }

        // then close in on him
        float TargetX = PlayerScript.transform.position.x;
        Vector3 NewPosition = transform.position;

        if (NewPosition.x < TargetX)
        {
            // The clamp keeps the new x between the current x and the player's x, so the boss
            // never passes him. For example, at -420 with speed 100 and a 0.02 s step it moves to
            // -418. The boss only ever moves right here.
            NewPosition.x = Mathf.Clamp(NewPosition.x + ApproachSpeed * Time.deltaTime, NewPosition.x, TargetX);
            transform.position = NewPosition;
        }

        return true;
    }

    //======================================================
    void KnockBack()
    {
        if (bStarted == false) { return; }

        Vector3 NewPosition = transform.position;
        // The knockback is capped at DurationPosition.x. At -400 with distance 30, the result -430
        // clamps to -420.
        NewPosition.x = Mathf.Clamp(NewPosition.x - KnockBackDistance, DurationPosition.x, NewPosition.x);
        transform.position = NewPosition;
    }

    //======================================================
    bool MonitorAttacks()
    {
        if (bStarted == false) { return false; }
        if (bVictory == true || bEnded == true) { return false; }

        if (Time.timeSinceLevelLoad < NextAttackTime) { return false; }

        // The timer is rearmed before spawning, so a missing prefab still uses up the attack slot.
        NextAttackTime = Time.timeSinceLevelLoad + AttackDelay;

        GameObject Prefab = LaserPrefab;

        if (LaserOnly == false)
        {
            // Random.Range with int arguments excludes the maximum: 0 keeps the laser, 1 picks the
            // grenade, and 2 (only when CanSpawnMissile) picks the missile.
            int Choices = CanSpawnMissile ? 3 : 2;

            switch (Random.Range(0, Choices))
            {
                case 1:
                    Prefab = GrenadePrefab;
                    break;

                case 2:
                    Prefab = MissilePrefab;
                    break;
            }
        }

        SpawnProjectile(Prefab);

        return true;
    }

    //======================================================
    GameObject SpawnProjectile(GameObject Prefab)
    {
        if (Prefab == null) { return null; }

        Vector3 SpawnPos = transform.position;

        if (ProjectileSpawnPoint != null)
        {
            SpawnPos = ProjectileSpawnPoint.position;
        }

        GameObject Obj = (GameObject)Instantiate(Prefab, SpawnPos, Quaternion.identity);
        // Projectiles are parented to the boss's parent rather than the boss, so they survive the
        // boss's Destroy.
        Obj.transform.parent = transform.parent;

        PickupControlTwo Pickup = Obj.GetComponent<PickupControlTwo>();
        // Every prefab used here must carry PickupControlTwo, or this line throws.
        Pickup.GameControlScript = GameControlScript;

        if (Pickup.Method == PickUpMethod.Projectile_Grenade)
        {
            // VelocityChange adds the vector straight to the velocity, ignoring mass, giving the
            // grenade an up-and-right arc.
            Obj.rigidbody.AddForce(GrenadeThrowForce, ForceMode.VelocityChange);
        }

        return Obj;
    }

    //======================================================
    bool MonitorDuration()
    {
        if (bVictory == true || bEnded == true) { return false; }

        // Duration counts from StartTime, so the entry is part of it: with the defaults, 1 s of
        // entry leaves 4 s of attacks.
        if (Time.timeSinceLevelLoad < StartTime + Duration) { return false; }

        // Jack has held out, the panda gives up
        bEnded = true;

        GameControlScript.BossEnd();

        Destroy(gameObject);

        return true;
    }

    //======================================================
    void Awake()
    {
        transform.position = OpeningPosition;
    }

    //======================================================
    void Start()
    {
        StartTime = Time.timeSinceLevelLoad;
        // The position is set in both Awake and Start, so the boss sits at OpeningPosition before
        // its first step.
        transform.position = OpeningPosition;

        GameControlScript.BossBegin();
    }

    //======================================================
    void FixedUpdate()
    {
        // Once the player is dead, every Monitor returns early, so the boss freezes and BossEnd is
        // never called.
        if (PlayerScript.GetLifeStatus() == false)
        {
            OnVictory();
        }

        MonitorMovement();
        MonitorAttacks();
        MonitorDuration();
    }

    //======================================================
    void OnTriggerEnter(Collider other)
    {
        // Only "Projectile" hits count. The projectile is consumed even during the entry, although
        // KnockBack does nothing until bStarted.
        if (other.tag != "Projectile") { return; }

        if (bVictory == true || bEnded == true) { return; }

        other.GetComponent<PickupControlTwo>().StartDeath();

        KnockBack();
    }
}
