/*
 * Runs one game session: it spawns the player, fills fixed-size pools of enemies, hearts, bullets,
 * obstacles and balloons, and hands those objects out to the spawners and takes them back. Pickups
 * and enemies report back through the Collect_ methods, whose counters raise the score multiplier
 * and feed one guarded UnlockAchievement path. Powerups pass through CanSpawnLetter, then
 * PowerUpAcquired, then a timed end that FixedUpdate checks. A boss fight runs BossStartTimer,
 * then BossStart once FixedUpdate sees the transition time pass, then BossEnd, which raises the
 * loop count and difficulty. Death stops the terrain and spawns and shows the stats screen after a
 * delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene-level controller that other scripts call back into. Pooled pickups, enemies, the boss and
/// the companion are each given this instance as their GameControlScript when they are created.
/// </summary>
public class GameController : MonoBehaviour
{
    public GameObject PlayerPrefab;
    public PlayerControlScript PlayerScript;
    public Transform TouchLookAt;
    public GameObject CompanionPrefab;

    public MenuController MenuControlScript;
    public PauseControl PauseButtonScript;

    public bool IsPaused;

    public GameObject StatsScreenPrefab;
    public Transform StatsScreenParent;

    public TextMesh PointsGUI;
    public TextMesh MultiplierGUI;

    public MeshRenderer Heart1;
    public MeshRenderer Heart2;
    public MeshRenderer Heart3;

    public MeshRenderer SmallHeart1;
    public MeshRenderer SmallHeart2;
    public MeshRenderer SmallHeart3;

    public GameObject LaserGunPowerupPrefab;
    public GameObject CompanionPowerupPrefab;
    public GameObject HatChargePowerupPrefab;
    public GameObject DoubleTapPowerupPrefab;

    public GameObject TutorialPrefab;

    public TerrainControllerTwo TerrainControlScript;
    protected CameraControl CameraControlScript;

    public AudioSource PrimaryMusic;
    public AudioSource DogBarkAudio;
    public AudioSource PowerupAudio;

    public EnemySpawner EnemySpawnScript;

    /// <summary>
    /// Starts true and is set false only in PlayerIsDead.
    /// </summary>
    public bool PlayerAlive = true;

    /// <summary>
    /// Both are seconds measured from StartLevel. The first delays terrain spawning and the second
    /// delays enemy spawning.
    /// </summary>
    public float NoSpawnDuration;
    public float BalloonOnlyDuration;

    /// <summary>
    /// SetMultiplier clamps every write, so this stays in 1..10. Points are multiplied by it in
    /// AddPoints.
    /// </summary>
    protected int CurrentMultiplier = 1;

    /*
     * loops between boss fights, in the third and all subsequent game loops missiles
     * will be spawned during the boss fight.
     */
    protected int GameLoop = 1;

    /// <summary>
    /// Menu until StartLevel sets Main. It is Boss from BossStart until BossEnd, and CanSpawnLetter
    /// offers powerups only in Main.
    /// </summary>
    protected GameMode CurrentGameMode = GameMode.Menu;

    #region Phase Specific Code

    /** code related to boss stages 
     * 
     */

    public GameObject BossObject;
    public GameObject BossFightDisplay;

    /// <summary>
    /// Set in BossStart. PlayerIsDead checks whether it is non-null to tell if the player died with
    /// a boss present.
    /// </summary>
    protected GameObject BossInstance;
    /// <summary>
    /// Written in BossStart and again in BossEnd to mark the return to the main stage.
    /// </summary>
    protected float BossStartTime;

    /** sets the current game mode to boss and instantiates the boss into the world
     * 
     */
    public bool BossStart()
    {
        // setup boss stage specific variables
        CurrentGameMode = GameMode.Boss;
        // Time.timeSinceLevelLoad is the clock used for every timer in this class, so all the
        // stored times compare against it.
        BossStartTime = Time.timeSinceLevelLoad;
        // spawn boss
        BossInstance = (GameObject)Instantiate(BossObject);
        BossScript BossControlInst = BossInstance.GetComponent<BossScript>();
        BossControlInst.GameControlScript = this;
        BossControlInst.PlayerScript = PlayerScript;
        // BossDuration grows by 5 after every boss, so the fights last 5, 10, 15 seconds and so on
        // with the default value.
        BossControlInst.Duration = BossDuration;

        // GameLoop starts at 1 and rises once per BossEnd. Loop 1 gets a laser-only boss, loop 2
        // gets neither flag, and loop 3 and later get missiles.
        BossControlInst.CanSpawnMissile = (GameLoop >= 3);
        BossControlInst.LaserOnly = (GameLoop == 1);

        // Parenting the boss under the controller keeps it inside this object's hierarchy
        // alongside the player and the companion.
        BossInstance.transform.parent = this.transform;

        PlayerScript.EnableBossControls();

        return true;
    }

    public GameMode ModeReturn()
    {
        return CurrentGameMode;
    }

    /// <summary>
    /// Letters are tracked here and destroyed outright instead of pooled. The list is created in
    /// Awake, so LettersAdd works before Start runs.
    /// </summary>
    protected List<GameObject> ActiveLetters;
    protected bool SkipTutorialControls;
    protected bool BossTimerEnabled;

    /// <summary>
    /// Length passed to the boss each fight. BossEnd adds 5 to it every time.
    /// </summary>
    public float BossDuration = 5f;
    /// <summary>
    /// Seconds between BossStartTimer and BossStart, during which the field is cleared and the boss
    /// display is shown.
    /// </summary>
    public float BossTransitionDuration = 5f;
    protected float BossTransitionEndTime;

    public bool BossTimerReturn()
    {
        return BossTimerEnabled;
    }

    /// <summary>
    /// First step of a boss fight. It clears the field and shuts off spawning, and FixedUpdate
    /// calls BossStart once BossTransitionEndTime has passed. The powerup is ended before spawning
    /// is turned off, because ending the laser gun calls SetCanSpawnObstacles(true); the spawn
    /// shutdown therefore comes after that call.
    /// </summary>
    public void BossStartTimer()
    {
        BossTimerEnabled = true;
        BossTransitionEndTime = Time.timeSinceLevelLoad + BossTransitionDuration;

        KillCurrentPowerup();
        LettersDestroy();
        ObstaclesDestroy();
        EnemiesDestroy();
        HeartsDestroy();
        BalloonsDestroy();
        // turn off enemy spawns
        EnemySpawnScript.DisableSpawn();
        TerrainControlScript.DisableAllSpawning();

        // The boss intro display is placed under the same parent as the stats screen and the
        // powerup displays, at local zero.
        GameObject BossStarter = (GameObject)Instantiate(BossFightDisplay);
        BossStarter.transform.parent = StatsScreenParent;
        BossStarter.transform.localPosition = Vector3.zero;
    }

    public void BossBegin()
    {
        PlayerScript.SetAnimation(JackAnimation.BossRunning);
    }

    /// <summary>
    /// The mode check makes a second call outside the boss stage return false without raising
    /// GameLoop, the multiplier or the spawn rate again.
    /// </summary>
    public bool BossEnd()
    {
        if (CurrentGameMode != GameMode.Boss)
            return false;

        UnlockAchievement(AchievementId.Pandamonium);

        // The loop count moves on before the JackBauer check. GameLoop first exceeds 24 when the
        // 24th boss ends and the count goes from 24 to 25.
        GameLoop++;

        if (GameLoop > 24)
        {
            UnlockAchievement(AchievementId.JackBauer);
        }

        // Each later boss fight lasts 5 seconds longer than the one before.
        this.BossDuration += 5f;



        CurrentGameMode = GameMode.Main;
        // setup boss stage specific variables
        BossStartTime = Time.timeSinceLevelLoad;

        TerrainControlScript.StartTransition();
        // Doubles terrain speed for the player's autopilot period while the stage changes back.
        TerrainControlScript.TemporarySpeedIncrease(2f, PlayerScript.AutoPilotBossDuration);

        PlayerScript.DisableBossControls();
        PlayerScript.SetAnimation(JackAnimation.Running);

        // Reward for beating the boss, still clamped to 10. For example, x9 becomes x10, not x11.
        SetMultiplier(CurrentMultiplier + 2);

        // restart enemy spawns
        EnemySpawnScript.IncreaseSpawnRate();
        // Enemies return at a higher rate but only after 5 seconds, while terrain spawning resumes
        // at once.
        EnemySpawnScript.DisableSpawnForSeconds(5f);
        TerrainControlScript.EnableAllSpawning();
        return true;
    }


    #endregion

    #region Pickups

    /// <summary>
    /// NinjaCounter counts the whole session for the achievement. MultiplierNinjaCounter is zeroed
    /// by ResetMultiplier, so the bonus comes on every 5th ninja since the last reset, for example
    /// the 5th and the 10th.
    /// </summary>
    public void Collect_Ninja()
    {
        NinjaCounter++;
        MultiplierNinjaCounter++;

        if (MultiplierNinjaCounter % 5 == 0)
        {
            SetMultiplier(CurrentMultiplier + 1);
        }

        // The exact equality fires once, on the 100th ninja. Even if it were reached again,
        // UnlockAchievement ignores repeats.
        if (NinjaCounter == 100)
        {
            UnlockAchievement(AchievementId.Ninjageddon);
        }
    }

    public void Collect_Obstacle()
    {
        ObstacleCounter++;

        if (ObstacleCounter == 25)
        {
            UnlockAchievement(AchievementId.JackInTheBox);
        }
    }

    public void Collect_Hearts()
    {
        PlayerScript.AddHealth(1);
    }

    /// <summary>
    /// Every 10th balloon since the last ResetMultiplier raises the multiplier by 1. Only balloons
    /// flagged as shot count toward Marksman, at exactly 50.
    /// </summary>
    public void Collect_Balloon(bool WasShot)
    {
        BalloonCounter++;
        MultiplierBalloonCounter++;

        if (MultiplierBalloonCounter % 10 == 0)
        {
            SetMultiplier(CurrentMultiplier + 1);
        }

        if (WasShot)
        {
            ShotBalloonCounter++;

            if (ShotBalloonCounter == 50)
            {
                UnlockAchievement(AchievementId.Marksman);
            }
        }

        // The whole-session count must reach exactly 99, not 100.
        if (BalloonCounter == 99)
        {
            UnlockAchievement(AchievementId.LuftBallons);
        }
    }

    #endregion

    #region Achievement Triggers

    /// <summary>
    /// Records when the player was last hit. SetSectionStartTime compares this value against the
    /// previous section's start.
    /// </summary>
    public void SetLastImpactTime(float time)
    {
        LastImpactTime = time;
    }

    /// <summary>
    /// Called as a new section begins. If no hit was recorded after the previous section started,
    /// Invincible unlocks. For example, a section started at 10 with the last hit at 8 qualifies,
    /// but a hit at 12 does not. The check runs before the start time moves forward.
    /// </summary>
    public void SetSectionStartTime(float time)
    {
        if (LastImpactTime <= SectionStartTime)
        {
            UnlockAchievement(AchievementId.Invincible);
        }

        SectionStartTime = time;

    }

    /// <summary>
    /// Both fields start at 0. A first call made before any hit is recorded therefore passes the 0
    /// &lt;= 0 check.
    /// </summary>
    protected float SectionStartTime;
    protected float LastImpactTime;

    protected int NinjaCounter;
    protected int BalloonCounter;
    protected int ShotBalloonCounter;
    protected int ObstacleCounter;

    #endregion

    #region Points and Multipliers

    /// <summary>
    /// The score already multiplied. The two counters beside it only track progress toward the next
    /// multiplier step and reset with the multiplier.
    /// </summary>
    protected int CurrentPoints;
    protected int MultiplierNinjaCounter;
    protected int MultiplierBalloonCounter;

    /// <summary>
    /// The base value is scaled by the multiplier in force right now, so 100 points at x3 adds 300.
    /// The label is refreshed on every call. Once the total reaches 500000, HighScore unlocks.
    /// </summary>
    public void AddPoints(int Points)
    {
        CurrentPoints += (Points * CurrentMultiplier);
        PointsGUI.text = CurrentPoints.ToString();

        if (CurrentPoints >= 500000)
        {
            UnlockAchievement(AchievementId.HighScore);
        }
    }

    /// <summary>
    /// Clamps to 1..10 before storing, so SetMultiplier(12) stores 10 and shows "x10". At x1 the
    /// label is left blank instead of showing "x1".
    /// </summary>
    public void SetMultiplier(int Value)
    {
        Value = Mathf.Clamp(Value, 1, 10);
        CurrentMultiplier = Value;

        if (Value == 1)
        {
            MultiplierGUI.text = string.Empty;
        }
        else
        {
            MultiplierGUI.text = "x" + Value.ToString();
        }
    }

    /// <summary>
    /// Unlike SetMultiplier(1), this also zeroes the per-multiplier ninja and balloon counters, so
    /// the next bonus again needs a full 5 ninjas or 10 balloons.
    /// </summary>
    public void ResetMultiplier()
    {
        SetMultiplier(1);
        MultiplierNinjaCounter = 0;
        MultiplierBalloonCounter = 0;
    }

    public int GetPoints()
    {
        return CurrentPoints;
    }

    protected bool LevelStarted;
    protected float LevelStartTime;
    protected float LevelEndTime;

    /// <summary>
    /// FixedUpdate adds this to LevelStartTime to decide when to start the running animation while
    /// LevelStarted is false.
    /// </summary>
    protected float LevelStartDuration;

    public bool ReturnLevelStarted()
    {
        return LevelStarted;
    }

    public float ReturnLevelStartTime()
    {
        return LevelStartTime;
    }

    public float ReturnLevelStartDuration()
    {
        return LevelStartDuration;
    }

    public int GameLoop_Return()
    {
        return GameLoop;
    }

    #endregion

    #region Achievements

    /// <summary>
    /// Achievement names are the enum member names as text. CheckAchievements matches Game Center
    /// entries against this same form.
    /// </summary>
    protected string GetAchievementName(AchievementId id)
    {
        return id.ToString();
    }

    protected GameCenterControl GameCenterScript;
    protected AdvertCenter AdvertScript;

    /// <summary>
    /// One flag per achievement, marking it as already earned so it is not reported twice. Game
    /// Center's completed list seeds the flags, and UnlockAchievement sets them.
    /// </summary>
    protected bool bHighScore;
    protected bool bInvincible;
    protected bool bMarksman;
    protected bool bPandamonium;
    protected bool bPandemic;
    protected bool bNinjageddon;
    protected bool bJackInTheBox;
    protected bool bJackOfAllTrade;
    protected bool bJackBauer;
    protected bool bLuftBallons;

    /// <summary>
    /// Runs once from Start after the Game Center script is found. Names that match no enum member
    /// are ignored.
    /// </summary>
    protected void CheckAchievements()
    {
        foreach (String Achievement in GameCenterScript.AchievementsCompleted)
        {
            if (Achievement == GetAchievementName(AchievementId.HighScore))
            {
                bHighScore = true;
            }
            else if (Achievement == GetAchievementName(AchievementId.Invincible))
            {
                bInvincible = true;
            }
            else if (Achievement == GetAchievementName(AchievementId.Marksman))
            {
                bMarksman = true;
            }
            else if (Achievement == GetAchievementName(AchievementId.Pandamonium))
            {
                bPandamonium = true;
            }
            else if (Achievement == GetAchievementName(AchievementId.Pandemic))
            {
                bPandemic = true;
            }
            else if (Achievement == GetAchievementName(AchievementId.Ninjageddon))
            {
                bNinjageddon = true;
            }
            else if (Achievement == GetAchievementName(AchievementId.JackInTheBox))
            {
                bJackInTheBox = true;
            }
            else if (Achievement == GetAchievementName(AchievementId.JackOfAllTrade))
            {
                bJackOfAllTrade = true;
            }
            else if (Achievement == GetAchievementName(AchievementId.JackBauer))
            {
                bJackBauer = true;
            }
            else if (Achievement == GetAchievementName(AchievementId.LuftBallons))
            {
                bLuftBallons = true;
            }
        }
    }

    /// <summary>
    /// Already-unlocked ids return at once, so counters can call this on every qualifying event.
    /// The local flag is set even when there is no Game Center script, so a repeat in the same
    /// session is still skipped.
    /// </summary>
    protected void UnlockAchievement(AchievementId id)
    {
        if (AchievementIsUnlocked(id))
        {
            return;
        }

        Debug.Log("ACHIEVEMENT UNLOCKED: " + id);
        if (GameCenterScript != null)
            GameCenterScript.ReportNewAchievement(GetAchievementName(id));

        switch (id)
        {
            case AchievementId.HighScore:
                bHighScore = true;
                break;

            case AchievementId.Invincible:
                bInvincible = true;
                break;

            case AchievementId.Marksman:
                bMarksman = true;
                break;

            case AchievementId.Pandamonium:
                bPandamonium = true;
                break;

            case AchievementId.Pandemic:
                bPandemic = true;
                break;

            case AchievementId.Ninjageddon:
                bNinjageddon = true;
                break;

            case AchievementId.JackInTheBox:
                bJackInTheBox = true;
                break;

            case AchievementId.JackOfAllTrade:
                bJackOfAllTrade = true;
                break;

            case AchievementId.JackBauer:
                bJackBauer = true;
                break;

            case AchievementId.LuftBallons:
                bLuftBallons = true;
                break;
        }
    }

    /// <summary>
    /// Any id not listed here falls through to true, so UnlockAchievement treats it as already
    /// earned and reports nothing.
    /// </summary>
    protected bool AchievementIsUnlocked(AchievementId id)
    {
        switch (id)
        {
            case AchievementId.HighScore:
                return bHighScore;

            case AchievementId.Invincible:
                return bInvincible;

            case AchievementId.Marksman:
                return bMarksman;

            case AchievementId.Pandamonium:
                return bPandamonium;

            case AchievementId.Pandemic:
                return bPandemic;

            case AchievementId.Ninjageddon:
                return bNinjageddon;

            case AchievementId.JackInTheBox:
                return bJackInTheBox;

            case AchievementId.JackOfAllTrade:
                return bJackOfAllTrade;

            case AchievementId.JackBauer:
                return bJackBauer;

            case AchievementId.LuftBallons:
                return bLuftBallons;
        }

        return true;
    }

    /// <summary>
    /// Unlocks once all four powerup flags are set. Each flag is raised when its powerup spawns, so
    /// the four can be collected in any order.
    /// </summary>
    protected void CheckPowerupAchievement()
    {
        if (bPowerupUltiShot && bPowerupBuddy && bPowerupCharge && bPowerupDoubleTap)
        {
            UnlockAchievement(AchievementId.JackOfAllTrade);
        }
    }

    /** skip tutorial
     * 
     * function that runs when the player hits the 
     * skip tutorial button, triggered via a cluster
     * of unity objects eminating from the game controlscript
     */

    public void SkipTutorial()
    {
        SkipTutorialControls = true;
    }

    #endregion

    #region End Game

    /// <summary>
    /// A coroutine, started from PlayerIsDead. It waits 2 seconds so the death and fall play out
    /// first, then places the stats screen and sends the final score to Game Center if that script
    /// is present.
    /// </summary>
    public IEnumerator SpawnStatsScreen()
    {
        yield return new WaitForSeconds(2f);

        GameObject StatsScreenInstance = (GameObject)Instantiate(StatsScreenPrefab);
        // The parent's scale is reset to one before the screen is attached under it.
        StatsScreenParent.localScale = Vector3.one;
        StatsScreenInstance.transform.parent = StatsScreenParent;
        StatsScreenInstance.transform.localPosition = Vector3.zero;

        if (GameCenterScript != null)
            GameCenterScript.SavePointsToGameCenter(CurrentPoints);
    }

    /// <summary>
    /// Freezes the run once the player dies. The powerup is ended before the terrain slows to 0,
    /// because ending the laser gun or hat charge starts a transition back to speed 1. Running the
    /// kill first means the stop to 0 is the last speed request made here.
    /// </summary>
    public void PlayerIsDead()
    {
        PlayerAlive = false;
        LevelEndTime = Time.timeSinceLevelLoad;

        CameraControlScript.StartFalling();

        KillCurrentPowerup();
        PauseButtonScript.KillPause();

        // Pause control is shut down and the reference dropped, so the pause path cannot be used
        // after death.
        PauseButtonScript = null;
        TerrainControlScript.StartSpeedTransition(0f, 0.5f);
        EnemySpawnScript.DisableSpawn();

        BulletsDestroy();
        EnemiesDestroy();
        LettersDestroy();
        BalloonsDestroy();

        SetCrosshairVisible(false);

        StartCoroutine(SpawnStatsScreen());

        // BossInstance is set only in BossStart, so a non-null value means a boss exists at the
        // moment of death.
        if (BossInstance != null)
        {
            UnlockAchievement(AchievementId.Pandemic);
        }
    }

    #endregion

    #region Lives and Health Display

    /// <summary>
    /// Health counts half-hearts from 0 to 6. A big heart appears for each full pair and a small
    /// heart for an odd remainder. For example, Health 5 shows Heart1, Heart2 and SmallHeart3, and
    /// Health 6 shows all three big hearts.
    /// </summary>
    public void UpdateHealthDisplay(int Health)
    {
        Heart3.enabled = (Health == 6);
        Heart2.enabled = (Health >= 4);
        Heart1.enabled = (Health >= 2);

        SmallHeart3.enabled = (Health == 5);
        SmallHeart2.enabled = (Health == 3);
        SmallHeart1.enabled = (Health == 1);

        // Heart pickups are allowed only while the player is below full health.
        TerrainControlScript.SetCanSpawnHearts((Health < PlayerScript.MaxHealth));
    }

    #endregion

    #region Kill Enemies

    /// <summary>
    /// Starts the death of every active enemy in the standard pool. Rocket enemies are not touched
    /// here.
    /// </summary>
    public void KillEnemies()
    {
        for (int i = 0; i < Recycle_Enemies.Length; i++)
        {
            if (Recycle_Enemies[i].active)
            {
                Recycle_Enemies[i].GetComponent<EnemyScript>().StartDeath(false);
            }
        }
    }

    #endregion

    #region Reset and Setup

    /// <summary>
    /// TouchLookAt's renderer acts as the crosshair. It is hidden while paused and after death.
    /// </summary>
    public void SetCrosshairVisible(bool IsVisible)
    {
        TouchLookAt.renderer.enabled = IsVisible;
    }

    /// <summary>
    /// Called from Start. It marks the level running and resets the multiplier. Terrain and enemy
    /// spawning are held back for their own delays, and the tutorial is spawned under the
    /// controller.
    /// </summary>
    public void StartLevel()
    {
        LevelStarted = true;

        LevelStartTime = Time.timeSinceLevelLoad;
        CurrentGameMode = GameMode.Main;

        PlayerScript.enabled = true;

        SetMultiplier(1);

        // delay the first obstacles to give us time to set up
        TerrainControlScript.DisableSpawnForSeconds(NoSpawnDuration);
        EnemySpawnScript.DisableSpawnForSeconds(BalloonOnlyDuration);

        GameObject TutorialInstance = (GameObject)Instantiate(TutorialPrefab);
        TutorialInstance.transform.parent = this.transform;
    }

    /// <summary>
    /// While paused, the advert is shown if an AdvertCenter was found in Start. UnpauseGame hides
    /// it again.
    /// </summary>
    public void PauseGame()
    {
        SetCrosshairVisible(false);
        IsPaused = true;
        if (AdvertScript != null)
            AdvertScript.Show();
    }

    public void UnpauseGame()
    {
        SetCrosshairVisible(true);
        IsPaused = false;
        if (AdvertScript != null)
            AdvertScript.Hide();
    }

    #endregion

    #region Instantiate Recycle Objects

    public Transform RecyclingParent;

    public GameObject EnemyPrefab;
    public GameObject RocketEnemyPrefab;
    public GameObject BulletPrefab;
    public GameObject ObstaclePrefab;
    public GameObject ObstacleWoodsPrefab;
    public GameObject BalloonPrefabLow;
    public GameObject BalloonPrefabMid;
    public GameObject HeartPrefab;

    /// <summary>
    /// The array lengths are hard caps on how many of each object can exist at once. For example,
    /// with all 10 bullets active, SpawnRecycledBullet returns null.
    /// </summary>
    protected GameObject[] Recycle_Enemies = new GameObject[5];
    protected GameObject[] Recycle_RocketEnemies = new GameObject[2];
    protected GameObject[] Recycle_Hearts = new GameObject[1];
    protected GameObject[] Recycle_Bullets = new GameObject[10];

    protected GameObject[] Recycle_StreetObstacles = new GameObject[3];
    protected GameObject[] Recycle_WoodsObstacles = new GameObject[3];

    protected GameObject[] Recycle_LowBalloons = new GameObject[10];
    protected GameObject[] Recycle_MidBalloons = new GameObject[10];

    /// <summary>
    /// Fills every slot with a fresh instance that starts deactivated and parked under
    /// RecyclingParent. The prefab must carry PickupControlTwo, since both DeactivateObject and the
    /// assignment below call into it.
    /// </summary>
    void InstantiateObjects(GameObject[] ObjArray, GameObject Prefab)
    {
        GameObject TempObj;
        PickupControlTwo PickupScript;
        for (int i = 0; i < ObjArray.Length; i++)
        {
            TempObj = (GameObject)Instantiate(Prefab);
            DeactivateObject(TempObj);

            PickupScript = TempObj.GetComponent<PickupControlTwo>();
            PickupScript.GameControlScript = this;
            ObjArray[i] = TempObj;
        }
    }

    /// <summary>
    /// Same as the single-prefab version, but each slot picks a random prefab. Random.Range with
    /// ints excludes the upper bound, so every index is valid, and Prefabs must not be empty.
    /// </summary>
    void InstantiateObjects(GameObject[] ObjArray, GameObject[] Prefabs)
    {
        GameObject TempObj;
        PickupControlTwo PickupScript;
        for (int i = 0; i < ObjArray.Length; i++)
        {
            TempObj = (GameObject)Instantiate(Prefabs[UnityEngine.Random.Range(0, Prefabs.Length)]);
            DeactivateObject(TempObj);

            PickupScript = TempObj.GetComponent<PickupControlTwo>();
            PickupScript.GameControlScript = this;
            ObjArray[i] = TempObj;
        }
    }

    /// <summary>
    /// Enemies carry EnemyScript instead of PickupControlTwo, so they are parked with RecycleEnemy,
    /// not DeactivateObject.
    /// </summary>
    void InstantiateEnemies()
    {
        GameObject TempObj;

        for (int i = 0; i < Recycle_Enemies.Length; i++)
        {
            TempObj = (GameObject)Instantiate(EnemyPrefab);
            TempObj.GetComponent<EnemyScript>().GameControlScript = this;
            RecycleEnemy(TempObj);
            Recycle_Enemies[i] = TempObj;
        }

        for (int i = 0; i < Recycle_RocketEnemies.Length; i++)
        {
            TempObj = (GameObject)Instantiate(RocketEnemyPrefab);
            TempObj.GetComponent<EnemyScript>().GameControlScript = this;
            RecycleEnemy(TempObj);
            Recycle_RocketEnemies[i] = TempObj;
        }
    }

    #endregion

    #region Recycle Objects

    /// <summary>
    /// Deactivates every slot, active or not. Each one is reparented to RecyclingParent at local
    /// zero either way.
    /// </summary>
    void DeactivateAll(GameObject[] ObjectList)
    {
        for (int i = 0; i < ObjectList.Length; i++)
        {
            DeactivateObject(ObjectList[i]);
        }
    }

    public void HeartsDestroy()
    {
        DeactivateAll(Recycle_Hearts);
    }

    public void BulletsDestroy()
    {
        DeactivateAll(Recycle_Bullets);
    }

    public void ObstaclesDestroy()
    {
        DeactivateAll(Recycle_StreetObstacles);
        DeactivateAll(Recycle_WoodsObstacles);
    }

    /// <summary>
    /// Recycles only active obstacles whose world x is greater than X. For example, with X = 50, an
    /// obstacle at x = 60 is recycled and one at x = 40 stays.
    /// </summary>
    public void ObstaclesDestroyDistance(float X)
    {

        for (int i = 0; i < Recycle_StreetObstacles.Length; i++)
        {
            if (Recycle_StreetObstacles[i].active)
            {
                if (Recycle_StreetObstacles[i].transform.position.x > X)
                {
                    DeactivateObject(Recycle_StreetObstacles[i]);
                }
            }
        }

        for (int i = 0; i < Recycle_WoodsObstacles.Length; i++)
        {
            if (Recycle_WoodsObstacles[i].active)
            {
                if (Recycle_WoodsObstacles[i].transform.position.x > X)
                {
                    DeactivateObject(Recycle_WoodsObstacles[i]);
                }
            }
        }
    }

    public void BalloonsDestroy()
    {
        DeactivateAll(Recycle_LowBalloons);
        DeactivateAll(Recycle_MidBalloons);
    }

    public void EnemiesDestroy()
    {
        for (int i = 0; i < Recycle_Enemies.Length; i++)
        {
            RecycleEnemy(Recycle_Enemies[i]);
        }

        for (int i = 0; i < Recycle_RocketEnemies.Length; i++)
        {
            RecycleEnemy(Recycle_RocketEnemies[i]);
        }
    }

    /// <summary>
    /// The enemy counterpart of DeactivateObject. Its script is disabled before the object is
    /// switched off, and it is parked at local zero under RecyclingParent.
    /// </summary>
    public void RecycleEnemy(GameObject gObj)
    {
        gObj.GetComponent<EnemyScript>().DisableMe();
        gObj.active = false;
        gObj.transform.parent = RecyclingParent;
        gObj.transform.localPosition = Vector3.zero;
    }

    public void LettersAdd(GameObject gObj)
    {
        ActiveLetters.Add(gObj);
    }

    public void LettersRemove(GameObject gObj)
    {
        ActiveLetters.Remove(gObj);
    }

    /// <summary>
    /// Letters are destroyed rather than pooled. The list is cleared afterwards so it holds no
    /// references to destroyed objects.
    /// </summary>
    public void LettersDestroy()
    {
        foreach (GameObject gObj in ActiveLetters)
        {
            Destroy(gObj);
        }

        ActiveLetters.Clear();
    }

    void ActivateObject(GameObject gObj)
    {
        gObj.active = true;
        gObj.GetComponent<PickupControlTwo>().EnableMe();
    }

    /// <summary>
    /// Parking under RecyclingParent also means RecycleChildObjects will no longer match this
    /// object against its old parent.
    /// </summary>
    void DeactivateObject(GameObject gObj)
    {
        gObj.GetComponent<PickupControlTwo>().DisableMe();
        gObj.active = false;
        gObj.transform.parent = RecyclingParent;
        gObj.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Linear scan that hands out the first inactive slot, or null when the whole pool is in use,
    /// so callers must handle null.
    /// </summary>
    protected GameObject SpawnRecycledObject(GameObject[] ObjList)
    {
        for (int i = 0; i < ObjList.Length; i++)
        {
            if (!ObjList[i].active)
            {
                ActivateObject(ObjList[i]);

                return ObjList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Enemy version of SpawnRecycledObject. It activates the object before enabling EnemyScript,
    /// the reverse of RecycleEnemy's order.
    /// </summary>
    protected GameObject SpawnRecycledEnemyObject(GameObject[] ObjList)
    {
        for (int i = 0; i < ObjList.Length; i++)
        {
            if (!ObjList[i].active)
            {
                ObjList[i].active = true;
                ObjList[i].GetComponent<EnemyScript>().EnableMe();

                return ObjList[i];
            }
        }

        return null;
    }

    public GameObject SpawnRecycledEnemy()
    {
        return SpawnRecycledEnemyObject(Recycle_Enemies);
    }

    public GameObject SpawnRecycledRocketEnemy()
    {
        return SpawnRecycledEnemyObject(Recycle_RocketEnemies);
    }

    public GameObject SpawnRecycledHeart()
    {
        return SpawnRecycledObject(Recycle_Hearts);
    }

    public GameObject SpawnRecycledBullet()
    {
        return SpawnRecycledObject(Recycle_Bullets);
    }

    /// <summary>
    /// Woods and street obstacles come from separate pools of 3 each.
    /// </summary>
    public GameObject SpawnRecycledObstacle(bool InWoods)
    {
        if (InWoods)
        {
            return SpawnRecycledObject(Recycle_WoodsObstacles);
        }
        else
        {
            return SpawnRecycledObject(Recycle_StreetObstacles);
        }
    }

    public GameObject SpawnRecycledLowBalloon()
    {
        return SpawnRecycledObject(Recycle_LowBalloons);
    }

    public GameObject SpawnRecycledMidBalloon()
    {
        return SpawnRecycledObject(Recycle_MidBalloons);
    }

    public void RecycleObject(GameObject gObj)
    {
        DeactivateObject(gObj);
    }

    /// <summary>
    /// Compares each slot's direct parent with the given transform, so only immediate children are
    /// recycled. Empty slots are skipped.
    /// </summary>
    void RecycleChildObjects(GameObject[] ObjList, Transform ParentTransform)
    {
        for (int i = 0; i < ObjList.Length; i++)
        {
            if (ObjList[i] != null)
            {
                if (ObjList[i].transform.parent == ParentTransform)
                {
                    DeactivateObject(ObjList[i]);
                }
            }
        }
    }

    void RecycleChildEnemies(Transform ParentTransform)
    {
        for (int i = 0; i < Recycle_Enemies.Length; i++)
        {
            if (Recycle_Enemies[i] != null)
            {
                if (Recycle_Enemies[i].transform.parent == ParentTransform)
                {
                    RecycleEnemy(Recycle_Enemies[i]);
                }
            }
        }

        for (int i = 0; i < Recycle_RocketEnemies.Length; i++)
        {
            if (Recycle_RocketEnemies[i] != null)
            {
                if (Recycle_RocketEnemies[i].transform.parent == ParentTransform)
                {
                    RecycleEnemy(Recycle_RocketEnemies[i]);
                }
            }
        }
    }

    /// <summary>
    /// Returns to the pools every pooled enemy, heart, bullet, obstacle and balloon that sits
    /// directly under ParentTransform, so they are parked instead of lost with that parent.
    /// </summary>
    public void RecycleChildObjects(Transform ParentTransform)
    {
        RecycleChildEnemies(ParentTransform);
        RecycleChildObjects(Recycle_Hearts, ParentTransform);
        RecycleChildObjects(Recycle_Bullets, ParentTransform);

        RecycleChildObjects(Recycle_StreetObstacles, ParentTransform);
        RecycleChildObjects(Recycle_WoodsObstacles, ParentTransform);

        RecycleChildObjects(Recycle_LowBalloons, ParentTransform);
        RecycleChildObjects(Recycle_MidBalloons, ParentTransform);
    }

    #endregion

    #region Companion

    /// <summary>
    /// Set in SpawnCompanion. KillCompanion uses the script reference to send the companion off.
    /// </summary>
    protected GameObject CompanionObject;
    protected CompanionScript CompanionControl;

    #endregion

    #region Powerups

    /// <summary>
    /// PowerupIsActive gates both KillCurrentPowerup and the duration check in FixedUpdate. Each
    /// Spawn method sets it together with the end time.
    /// </summary>
    protected float PowerupEndTime;
    protected bool PowerupIsActive;

    protected JackPowerup CurrentPowerup;

    /// <summary>
    /// Minimum seconds between successful CanSpawnLetter calls. Awake also applies it as the first
    /// delay after load.
    /// </summary>
    public float PowerupSpawnDelay = 3f;
    protected float PowerupNextSpawnTime;

    public float DurationCompanion = 10f;
    public float DurationLaserGun = 10f;
    public float DurationHatCharge = 10f;
    public float DurationDoubleTap = 10f;

    protected bool bPowerupUltiShot;
    protected bool bPowerupBuddy;
    protected bool bPowerupCharge;
    protected bool bPowerupDoubleTap;

    /// <summary>
    /// Returns None_00 unless the spawn delay has passed, no powerup is held and the mode is Main.
    /// On success it schedules the next allowed time and picks one of four powerups at random.
    /// </summary>
    public JackPowerup CanSpawnLetter()
    {
        if (Time.timeSinceLevelLoad < PowerupNextSpawnTime)
            return JackPowerup.None_00;

        if (CurrentPowerup != JackPowerup.None_00)
            return JackPowerup.None_00;

        if (CurrentGameMode != GameMode.Main)
            return JackPowerup.None_00;

        // The next spawn time is set as soon as a pick is made, so further calls within the delay
        // return None_00.
        PowerupNextSpawnTime = Time.timeSinceLevelLoad + PowerupSpawnDelay;

        // Range(0, 4) yields 0 to 3, so one of the four cases always matches.
        int rand = UnityEngine.Random.Range(0, 4);

        switch (rand)
        {
            case 0:
                return JackPowerup.LaserGun_01;

            case 1:
                return JackPowerup.HatCharge_03;

            case 2:
                return JackPowerup.Companion_04;

            case 3:
                return JackPowerup.DoubleTap_05;

            default:
                return JackPowerup.None_00;
        }
    }

    public JackPowerup GetCurrentPowerUp()
    {
        return this.CurrentPowerup;
    }

    /// <summary>
    /// Records the new powerup and starts its effect, display, achievement flag and end time.
    /// None_00 returns early, with no animation or sound.
    /// </summary>
    public void PowerUpAcquired(JackPowerup NewPowerup)
    {
        CurrentPowerup = NewPowerup;

        switch (NewPowerup)
        {
            case JackPowerup.None_00:
                return;

            case JackPowerup.LaserGun_01:
                SpawnLaserGun();
                break;

            case JackPowerup.HatCharge_03:
                SpawnHatCharge();
                break;

            case JackPowerup.Companion_04:
                SpawnCompanion();
                break;

            case JackPowerup.DoubleTap_05:
                SpawnDoubleTap();
                break;
        }

        PlayerScript.ShowPowerupAnimation();

        PowerupAudio.Play();
    }

    /// <summary>
    /// Does nothing unless a powerup is active. Otherwise it undoes the current powerup's effect,
    /// then clears both the powerup and the active flag so CanSpawnLetter can offer another.
    /// </summary>
    public void KillCurrentPowerup()
    {
        if (!PowerupIsActive)
            return;

        switch (CurrentPowerup)
        {
            case JackPowerup.None_00:
                break;

            case JackPowerup.LaserGun_01:
                KillLaserGun();
                break;

            case JackPowerup.HatCharge_03:
                KillHatCharge();
                break;

            case JackPowerup.Companion_04:
                KillCompanion();
                break;

            case JackPowerup.DoubleTap_05:
                KillDoubleTap();
                break;
        }

        CurrentPowerup = JackPowerup.None_00;
        PowerupIsActive = false;
    }

    /// <summary>
    /// Powerup banners share the stats-screen parent and sit at its local origin.
    /// </summary>
    private void ShowPowerupDisplay(GameObject DisplayObj)
    {
        GameObject PowerupDisplayInstance = (GameObject)Instantiate(DisplayObj);
        PowerupDisplayInstance.transform.parent = StatsScreenParent;
        PowerupDisplayInstance.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// The laser gun doubles terrain speed and clears the obstacles on screen. It keeps new
    /// obstacles from spawning until KillLaserGun turns spawning back on.
    /// </summary>
    protected void SpawnLaserGun()
    {
        ShowPowerupDisplay(LaserGunPowerupPrefab);
        PlayerScript.EnableLaserBeam();

        CameraControlScript.DisplaySpeedLines(true);

        TerrainControlScript.StartSpeedTransition(2f, 0.5f);

        PowerupIsActive = true;
        PowerupEndTime = Time.timeSinceLevelLoad + DurationLaserGun;

        ObstaclesDestroy();

        TerrainControlScript.SetCanSpawnObstacles(false);

        bPowerupUltiShot = true;
        CheckPowerupAchievement();
    }

    /// <summary>
    /// Undoes SpawnLaserGun: the beam and speed lines go off, speed returns to 1 and obstacles may
    /// spawn again.
    /// </summary>
    protected void KillLaserGun()
    {
        PlayerScript.DisableLaserBeam();
        CameraControlScript.DisplaySpeedLines(false);

        TerrainControlScript.StartSpeedTransition(1f, 0.5f);

        TerrainControlScript.SetCanSpawnObstacles(true);
    }

    /// <summary>
    /// Unlike the other powerups, this one creates a new object under the controller. It is not
    /// ended here; KillCompanion asks it to leave.
    /// </summary>
    protected void SpawnCompanion()
    {
        ShowPowerupDisplay(CompanionPowerupPrefab);

        PowerupIsActive = true;
        PowerupEndTime = Time.timeSinceLevelLoad + DurationCompanion;

        CompanionObject = (GameObject)Instantiate(CompanionPrefab);
        CompanionControl = CompanionObject.GetComponent<CompanionScript>();
        CompanionControl.GameControlScript = this;
        CompanionObject.transform.parent = this.transform;

        DogBarkAudio.Play();

        bPowerupBuddy = true;
        CheckPowerupAchievement();
    }

    /// <summary>
    /// Only starts the companion's exit. This class does not destroy the object.
    /// </summary>
    protected void KillCompanion()
    {
        CompanionControl.StartExit();
    }

    protected void SpawnDoubleTap()
    {
        ShowPowerupDisplay(DoubleTapPowerupPrefab);

        PlayerScript.EnableDoubleTap();

        PowerupIsActive = true;
        PowerupEndTime = Time.timeSinceLevelLoad + DurationDoubleTap;

        bPowerupDoubleTap = true;
        CheckPowerupAchievement();
    }

    protected void KillDoubleTap()
    {
        PlayerScript.DisableDoubleTap();
    }

    /// <summary>
    /// Hat charge runs the terrain at 4 times speed, twice the laser gun's rate. KillHatCharge
    /// brings it back to 1.
    /// </summary>
    protected void SpawnHatCharge()
    {
        ShowPowerupDisplay(HatChargePowerupPrefab);

        PlayerScript.EnableCharge();
        CameraControlScript.DisplaySpeedLines(true);

        TerrainControlScript.StartSpeedTransition(4f, 0.5f);

        PowerupIsActive = true;
        PowerupEndTime = Time.timeSinceLevelLoad + DurationHatCharge;

        bPowerupCharge = true;
        CheckPowerupAchievement();
    }

    protected bool KillHatCharge()
    {
        PlayerScript.DisableCharge();
        CameraControlScript.DisplaySpeedLines(false);

        TerrainControlScript.StartSpeedTransition(1f, 0.5f);

        return true;
    }

    /// <summary>
    /// Ends the powerup once its end time has passed. It is called from FixedUpdate only while a
    /// powerup is active, and it always returns true.
    /// </summary>
    protected bool MonitorPowerUpDuration()
    {
        if (Time.timeSinceLevelLoad > PowerupEndTime)
        {
            KillCurrentPowerup();
        }

        return true;
    }

    #endregion

    /// <summary>
    /// Runs before Start. The mute preference is applied first, and the letter list and first
    /// powerup delay are set up here so they are ready before anything can use them.
    /// </summary>
    void Awake()
    {
        if (PlayerPrefs.GetInt("MuteSound", 0) == 1)
            AudioListener.volume = 0;

        // create place for letter script references to be placed
        ActiveLetters = new List<GameObject>();

        PowerupNextSpawnTime = Time.timeSinceLevelLoad + PowerupSpawnDelay;
    }

    /// <summary>
    /// Hides the advert when the controller goes away, so it does not stay on screen outside this
    /// session.
    /// </summary>
    void OnDestroy()
    {
        if (AdvertScript != null)
        {
            AdvertScript.Hide();
        }
    }

    // Use this for initialization
    void Start()
    {

        // A main camera with CameraControl is required, since death and the speed powerups call
        // into it.
        CameraControlScript = Camera.main.GetComponent<CameraControl>();

        // An object tagged MainMenuControl must exist, because GetComponent is called on the
        // lookup result directly.
        MenuControlScript = GameObject.FindWithTag("MainMenuControl").GetComponent<MenuController>();

        // The player is created before StartLevel, which enables PlayerScript, and before the
        // pools, which are given this controller.
        GameObject TempObject = (GameObject)Instantiate(PlayerPrefab);
        PlayerScript = TempObject.GetComponent<PlayerControlScript>();
        TempObject.transform.parent = this.transform;

        InstantiateEnemies();
        InstantiateObjects(Recycle_Hearts, HeartPrefab);
        InstantiateObjects(Recycle_Bullets, BulletPrefab);

        InstantiateObjects(Recycle_StreetObstacles, ObstaclePrefab);
        InstantiateObjects(Recycle_WoodsObstacles, ObstacleWoodsPrefab);

        InstantiateObjects(Recycle_LowBalloons, BalloonPrefabLow);
        InstantiateObjects(Recycle_MidBalloons, BalloonPrefabMid);

        // The level starts only once every pool is filled, so the delayed spawners can always draw
        // from them.
        StartLevel();

        PointsGUI.text = CurrentPoints.ToString();

        PlayerScript.EnableTutorialControls();

        // Game Center is optional. Without it, achievements are still tracked locally but nothing
        // is reported.
        GameObject CentralGameCenter = GameObject.FindWithTag("PermaGameCenter");

        if (CentralGameCenter != null)
        {
            GameCenterScript = CentralGameCenter.GetComponent<GameCenterControl>();
            CheckAchievements();
        }

        // The same local variable is reused for the advert lookup. The advert is hidden at once
        // and shown only while paused.
        CentralGameCenter = GameObject.FindWithTag("AdvertCenter");

        if (CentralGameCenter != null)
        {
            AdvertScript = CentralGameCenter.GetComponent<AdvertCenter>();
            AdvertScript.Hide();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Checks the powerup end and the boss transition each physics step while the level runs.
    /// Clearing BossTimerEnabled before BossStart means the boss is created only once per timer.
    /// </summary>
    void FixedUpdate()
    {
        if (LevelStarted)
        {
            if (PowerupIsActive)
            {
                MonitorPowerUpDuration();
            }

            if (BossTimerEnabled)
            {
                if (Time.timeSinceLevelLoad > BossTransitionEndTime)
                {
                    BossTimerEnabled = false;
                    BossStart();
                }
            }
        }

        // Once LevelStartTime plus LevelStartDuration has passed, the running animation is set,
        // but only if the level has not been marked started.
        if (Time.timeSinceLevelLoad > LevelStartTime + LevelStartDuration)
        {

            if (!LevelStarted)
            {
                PlayerScript.SetAnimation(JackAnimation.Running);
            }
        }
    }
}
