/*
 * Spawns ninjas on a timer. Spawning is off until DisableSpawnForSeconds switches it on with a
 * first delay. From then on, each physics step past NextSpawnTime takes a ninja from
 * GameController's pools (a rocket one with probability RocketEnemyChance) and parents it to the
 * terrain's current foreground piece at the spawn point. IncreaseSpawnRate shortens SpawnDelay
 * toward MinimumSpawnDelay, and DisableSpawn stops new ninjas.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour 
{
    public GameController GameControlScript;
    public TerrainControllerTwo TerrainControlScript;

    public Transform SpawnPoint;
    public float SpawnDelay = 3.0f;
    public float RocketEnemyChance = 0.25f;
    public float SpawnRateIncrease = 0.8f;
    public float MinimumSpawnDelay = 1.0f;

    protected bool CanSpawn = false;
    protected float NextSpawnTime;

    //======================================================
    // re-enables spawning, but the next ninja comes after the given seconds
    public void DisableSpawnForSeconds(float seconds)
    {
        CanSpawn = true;

        NextSpawnTime = Time.timeSinceLevelLoad + seconds;
    }

    //======================================================
    public void DisableSpawn()
    {
        CanSpawn = false;
    }

    //======================================================
    public void IncreaseSpawnRate()
    {
        // The delay shrinks by the factor but never below the minimum or above its current value:
        // 3.0, 2.4, 1.92, 1.536, 1.2288, then 0.983 clamps to 1.0.
        SpawnDelay = Mathf.Clamp(SpawnDelay * SpawnRateIncrease, MinimumSpawnDelay, SpawnDelay);
    }

    //======================================================
    GameObject SpawnEnemy()
    {
        GameObject Foreground = TerrainControlScript.GetCurrentForeground();

        if (Foreground == null) { return null; }

        GameObject Obj;

        // Random.value lies in [0, 1], so a chance of 0.25 makes about one ninja in four a rocket
        // ninja.
        if (Random.value < RocketEnemyChance)
        {
            Obj = GameControlScript.SpawnRecycledRocketEnemy();
        }
        else
        {
            Obj = GameControlScript.SpawnRecycledEnemy();
        }

        // every ninja of the kind is already out
        if (Obj == null) { return null; }

        // the ninja scrolls with the ground and is recycled with its piece
        Obj.transform.parent = Foreground.transform;

        if (SpawnPoint != null)
        {
            Obj.transform.position = SpawnPoint.position;
        }
        else
        {
            Obj.transform.position = transform.position;
        }

        return Obj;
    }

    //======================================================
    bool MonitorSpawn()
    {
        if (CanSpawn == false) { return false; }

        if (Time.timeSinceLevelLoad < NextSpawnTime) { return false; }

        // The timer restarts even if SpawnEnemy returns null, so a missed spawn waits a full
        // delay.
        NextSpawnTime = Time.timeSinceLevelLoad + SpawnDelay;

        SpawnEnemy();

        return true;
    }

    //======================================================
    void FixedUpdate()
    {
        MonitorSpawn();
    }
}
