/*
 * Drives an endless side-scrolling backdrop in four layers. FixedUpdate slides each layer's parent
 * left at its own speed, scaled by an eased multiplier, re-centres any parent that passes -10000,
 * and destroys pieces beyond DeathDistance. In Update, MonitorTerrain appends a random piece to
 * the right whenever a layer's newest piece crosses its threshold. Only foreground pieces get
 * pickups and obstacles, gated by the CanSpawn flags and SpawnDisableTime. Sections cycle Street,
 * Woods, Boss, Street, switching when a background piece is due after SectionTime seconds and the
 * game mode isn't Boss.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class TerrainControllerTwo : MonoBehaviour {
	
	public GameController GameControlScript;
	public EnemySpawner EnemySpawnScript;
	/// <summary>
	/// World x below which a piece is destroyed; the check uses each piece's own position, not its
	/// parent's.
	/// </summary>
	public float DeathDistance;
	/// <summary>
	/// Step for appending background and foreground pieces; midground uses TerrainBackgroundWidth
	/// and near foreground uses TerrainNearForegroundWidth.
	/// </summary>
	public float TerrainWidth = 1024;
	public float TerrainBackgroundWidth = 4096;
	public float TerrainTransitionWidth = 1024;
	public float TerrainNearForegroundWidth = 2048;
	/// <summary>
	/// Negative values move a layer left, in units per second before the multipliers.
	/// </summary>
	public float NearForegroundSpeed = -768;
	public float ForegroundSpeed = -512f;
	public float MidgroundSpeed = -512;
	public float BackgroundSpeed = -512;
	/// <summary>
	/// Seconds a section lasts before the next background spawn starts a transition.
	/// </summary>
	public float SectionTime = 10;
	
	// Street
	public GameObject[] StreetNearForeground;
	public GameObject[] StreetForeground;
	public GameObject[] StreetMidground;
	public GameObject[] StreetBackground;
	
	// Woods
	public GameObject[] WoodsNearForeground;
	public GameObject[] WoodsForeground;
	public GameObject[] WoodsMidground;
	public GameObject[] WoodsBackground;

	// Transitions
	public GameObject TransitionToWoods;
	public GameObject TransitionToStreet;
	
	public Transform NearForegroundParent;
	public Transform ForegroundParent;
	public Transform MidgroundParent;
	public Transform BackgroundParent;

	public float InitialBackgroundX;
	
	/// <summary>
	/// Pieces already in the scene. InitialiseTerrain adopts them, and the last element of each
	/// array becomes that layer's current piece.
	/// </summary>
	public GameObject[] InitialNearForeground;
	public GameObject[] InitialForeground;
	public GameObject[] InitialMidground;
	public GameObject[] InitialBackground;

	/// <summary>
	/// Every live piece per layer, used for re-centring and for destruction past DeathDistance.
	/// </summary>
	protected List<GameObject> ActiveNearForegroundTerrain = new List<GameObject>();
	protected List<GameObject> ActiveForegroundTerrain = new List<GameObject>();
	protected List<GameObject> ActiveMidgroundTerrain = new List<GameObject>();
	protected List<GameObject> ActiveBackgroundTerrain = new List<GameObject>();
	
	/// <summary>
	/// Most recently added piece of each layer; MonitorTerrain measures spawn thresholds from it.
	/// </summary>
	protected GameObject CurrentNearForeground;
	protected GameObject CurrentForeground;
	protected GameObject CurrentMidground;
	protected GameObject CurrentBackground;

	protected Vector3 ActualNearForegroundSpeed = Vector3.zero;
	protected Vector3 ActualForeGroundSpeed = Vector3.zero;
	protected Vector3 ActualMidGroundSpeed = Vector3.zero;
	protected Vector3 ActualBackGroundSpeed = Vector3.zero;
	
    /// <summary>
    /// Starts at 0 and is eased toward targets by MonitorSpeedTransition.
    /// </summary>
    protected float SpeedMultiplier;
	
    /// <summary>
    /// Easing state that MonitorSpeedTransition reads on each fixed step while SpeedTransitioning
    /// is set.
    /// </summary>
    protected bool SpeedTransitioning;
    protected float SpeedTransitionStartSpeed;
    protected float SpeedTransitionEndSpeed;
    protected float SpeedTransitionStartTime;
    protected float SpeedTransitionEndTime;
	
	/// <summary>
	/// Chooses the prefab arrays for new pieces: Street uses the Street arrays and any other
	/// section, Boss included, uses the Woods ones.
	/// </summary>
	protected TerrainSection CurrentSection;
	protected float SectionStartTime;

    /// <summary>
    /// Not changed within this class; it only scales the layer speeds.
    /// </summary>
    protected float TempSpeedMultiplier = 1;



    /// <summary>
    /// Master switch checked before the per-kind flags.
    /// </summary>
    protected bool CanSpawnAnything = true;
	protected bool CanSpawnBalloons = true;
	protected bool CanSpawnObstacles = true;
	protected bool CanSpawnHearts = true;
	protected bool CanSpawnLetters = true;

	protected int iCaveIterations;
	/// <summary>
	/// Level time before which new foreground pieces carry no objects; it is 0 by default, so
	/// spawning is allowed from the start.
	/// </summary>
	protected float SpawnDisableTime;

	private GameObject SpawnTerrainObject(GameObject TerrainObj, Vector3 SpawnPos, Transform ParentObj, bool SpawnObjects)
	{
		// Instantiates the piece at a world position and then parents it to the layer.
		GameObject Obj = (GameObject)Instantiate(TerrainObj, SpawnPos, Quaternion.identity);
		Obj.transform.parent = ParentObj;
		
		// Objects are added only when both flags are true, in the order balloons, letters,
		// obstacles, hearts; the prefab must then carry TerrainAssetControl.
		if(SpawnObjects && CanSpawnAnything)
		{
			TerrainAssetControl TempTerrainAssetControl = Obj.GetComponent<TerrainAssetControl>();
			TempTerrainAssetControl.GameControlScript = GameControlScript;
			
			if (CanSpawnBalloons)
			{
				TempTerrainAssetControl.SpawnBalloons();
			}
			
			if (CanSpawnLetters)
			{
				TempTerrainAssetControl.SpawnLetters();
			}
			
			if (CanSpawnObstacles)
			{
				// Obstacles use the woods set in every section except Street, Boss included.
				TempTerrainAssetControl.SpawnObstacles(CurrentSection != TerrainSection.Street);
			}
			
			if (CanSpawnHearts)
			{
				TempTerrainAssetControl.SpawnHearts();
			}
		}
		
		return Obj;
	}

	protected GameObject GetRandomTerrain(GameObject[] TerrainArray)
	{
		// The int overload excludes the upper bound, giving 0..Length-1; an empty array makes the
		// indexing throw.
		int iRand = Random.Range(0,TerrainArray.Length);
		
		return TerrainArray[iRand];
	}

	// Initialises the terrain and items at the start
	public void InitialiseTerrain()
	{
		// The loops below leave each layer's last initial piece as its current one.
		SectionStartTime = Time.timeSinceLevelLoad;
		
		// Near Foreground
		for(int i = 0; i< InitialNearForeground.Length; i++)
		{
			CurrentNearForeground = InitialNearForeground[i];
			ActiveNearForegroundTerrain.Add(InitialNearForeground[i]);
		}
		
		// Foreground
		for(int i = 0; i< InitialForeground.Length; i++)
		{
			CurrentForeground = InitialForeground[i];
			ActiveForegroundTerrain.Add(InitialForeground[i]);
		}

		// Midground
		for(int i = 0; i< InitialMidground.Length; i++)
		{
			CurrentMidground = InitialMidground[i];
			ActiveMidgroundTerrain.Add(InitialMidground[i]);
		}
		
		// Background
		for(int i = 0; i< InitialBackground.Length; i++)
		{
			CurrentBackground = InitialBackground[i];
			ActiveBackgroundTerrain.Add(InitialBackground[i]);
		}
		
		// Eases SpeedMultiplier from its default 0 up to 1 over one second, so scrolling starts
		// from rest.
		StartSpeedTransition(1,1);
	}
	
	protected void SpawnTransitionObject()
	{
		// Fixed world x for the transition piece, independent of where the layer's current piece
		// sits.
		float TransitionStartX = 2048f;
		
		GameControlScript.ObstaclesDestroyDistance(1024f); // destroy all obstacles one terrain to the left of centre

		Vector3 vectorTemp;

		// if back into the street, spawn the transition near foreground
		if (CurrentSection == TerrainSection.Street)
		{
			vectorTemp = NearForegroundParent.position;
			vectorTemp.x = TransitionStartX;
			
			CurrentNearForeground = SpawnTerrainObject(TransitionToStreet, vectorTemp, NearForegroundParent,false);
			
			ActiveNearForegroundTerrain.Add(CurrentNearForeground);

			// move woods up to make it look like they are behind the transition
			for( int i = 0; i< ActiveBackgroundTerrain.Count; i++)
			{
				vectorTemp = ActiveBackgroundTerrain[i].transform.position;
				vectorTemp.z += 250f;
				ActiveBackgroundTerrain[i].transform.position = vectorTemp;
			}
			
			for( int i = 0; i< ActiveMidgroundTerrain.Count; i++)
			{
				vectorTemp = ActiveMidgroundTerrain[i].transform.position;
				vectorTemp.z += 250f;
				ActiveMidgroundTerrain[i].transform.position = vectorTemp;
			}

			// spawn new street
			vectorTemp = BackgroundParent.position;
			// New street pieces start 1750 past the transition, at x 3798; the woods branch uses
			// 1600, giving x 3648.
			vectorTemp.x = TransitionStartX + 1750f;
			// Index 0 is always used as the first piece after a transition, and SpawnObjects is
			// false, so it carries no items.
			CurrentBackground = SpawnTerrainObject(StreetBackground[0], vectorTemp, BackgroundParent, false);
			ActiveBackgroundTerrain.Add(CurrentBackground);

			vectorTemp = MidgroundParent.position;
			vectorTemp.x = TransitionStartX + 1750f;
			CurrentMidground = SpawnTerrainObject(StreetMidground[0], vectorTemp, MidgroundParent, false);
			ActiveMidgroundTerrain.Add(CurrentMidground);
		}
		else
		{
			// spawn transition objects

			vectorTemp = NearForegroundParent.position;
			vectorTemp.x = TransitionStartX;
			CurrentNearForeground = SpawnTerrainObject(TransitionToWoods, vectorTemp, NearForegroundParent, false);
			ActiveNearForegroundTerrain.Add(CurrentNearForeground);

			// spawn wood objects
			
			vectorTemp = BackgroundParent.position;
			vectorTemp.x = TransitionStartX + 1600f;
			CurrentBackground = SpawnTerrainObject(WoodsBackground[0], vectorTemp, BackgroundParent, false);
			ActiveBackgroundTerrain.Add(CurrentBackground);

			vectorTemp = MidgroundParent.position;
			vectorTemp.x = TransitionStartX + 1600f;
			CurrentMidground = SpawnTerrainObject(WoodsMidground[0], vectorTemp, MidgroundParent, false);
			ActiveMidgroundTerrain.Add(CurrentMidground);
		}
	}
	
	// Starts the transition to a new terrain section
	public void StartTransition()
	{
		// The Street-to-Woods and Boss-to-Street steps spawn transition pieces and pause enemy
		// spawning for 5 s. Woods-to-Boss spawns nothing and starts the boss timer instead.
		switch(CurrentSection)
		{
		case TerrainSection.Street:	
			CurrentSection = TerrainSection.Woods;
			SpawnTransitionObject();
            EnemySpawnScript.DisableSpawnForSeconds (5f);
			break;

		case TerrainSection.Woods:	
			CurrentSection = TerrainSection.Boss;
			GameControlScript.BossStartTimer();
			break;

		case TerrainSection.Boss:	
			CurrentSection = TerrainSection.Street;
			SpawnTransitionObject();
            EnemySpawnScript.DisableSpawnForSeconds (5f);
			break;
		}
		
		// Restarts the SectionTime countdown; only a switch into Street reports the new start time
		// to the game controller.
		SectionStartTime = Time.timeSinceLevelLoad;

		if (CurrentSection == TerrainSection.Street)
		{
			GameControlScript.SetSectionStartTime(SectionStartTime);
		}
	}
	
	protected void SpawnForegroundTerrain(float SpawnX)
	{	
		// move foreground from parent perspective to terrain spawn perspective
		Vector3 vectorTemp = ForegroundParent.position;
		vectorTemp.x = SpawnX;

		GameObject newTerrain;
		
		if (CurrentSection == TerrainSection.Street)
		{
			newTerrain = GetRandomTerrain(StreetForeground);
		}
		else
		{
			newTerrain = GetRandomTerrain(WoodsForeground);
		}
		
		// Objects spawn only once level time passes SpawnDisableTime.
		CurrentForeground = SpawnTerrainObject(newTerrain, vectorTemp, ForegroundParent,(Time.timeSinceLevelLoad > SpawnDisableTime));
		
		ActiveForegroundTerrain.Add(CurrentForeground);
	}
	
	protected void SpawnNearForegroundTerrain(float SpawnX)
	{	
		// move near foreground from parent perspective to terrain spawn perspective
		Vector3 vectorTemp = NearForegroundParent.position;
		vectorTemp.x = SpawnX;

		GameObject newTerrain;

		if (CurrentSection == TerrainSection.Street)
		{
			newTerrain = GetRandomTerrain(StreetNearForeground);
		}
		else
		{
			newTerrain = GetRandomTerrain(WoodsNearForeground);
		}

		// Near foreground, midground and background pieces never carry objects.
		CurrentNearForeground = SpawnTerrainObject(newTerrain, vectorTemp, NearForegroundParent,false);
		
		ActiveNearForegroundTerrain.Add(CurrentNearForeground);
	}
	
	protected void SpawnMidgroundTerrain(float SpawnX)
	{
		// move midground from parent perspective to terrain spawn perspective
		Vector3 vectorTemp = MidgroundParent.position;
		vectorTemp.x = SpawnX;

		GameObject newTerrain;

		if (CurrentSection == TerrainSection.Street)
		{
			newTerrain = GetRandomTerrain(StreetMidground);
		}
		else
		{
			newTerrain = GetRandomTerrain(WoodsMidground);
		}
		
		CurrentMidground = SpawnTerrainObject(newTerrain, vectorTemp, MidgroundParent,false);
		
		ActiveMidgroundTerrain.Add(CurrentMidground);
	}
	
	private void SpawnBackgroundTerrain(float SpawnX)
	{
		// move background from parent perspective to terrain spawn perspective
		Vector3 vectorTemp = BackgroundParent.position;
		vectorTemp.x = SpawnX;
		
		// The time check runs only when a background piece is due, so with SectionTime 10 and a
		// piece due at 12 s, the switch happens at 12 s. That call adds no normal piece. While the
		// mode is Boss, no switch happens at all.
		if (Time.timeSinceLevelLoad > SectionStartTime + SectionTime && GameControlScript.ModeReturn() != GameMode.Boss) // if it's time to switch to a new terrain section
		{
			StartTransition(); // only called when needed to spawn more background terrain
			return;
		}
		
		GameObject newTerrain;

		if (CurrentSection == TerrainSection.Street)
		{

			newTerrain = GetRandomTerrain(StreetBackground);
		}
		else
		{
			newTerrain = GetRandomTerrain(WoodsBackground);
		}
		
		CurrentBackground = SpawnTerrainObject(newTerrain, vectorTemp, BackgroundParent,false);

		ActiveBackgroundTerrain.Add(CurrentBackground);
	}
	

	// ensures bounding boxes overlap each other forever (infinite runner)
	private void MonitorTerrain()
	{
		// check if the current background terrain is too far left
		if (CurrentBackground != null)
		{
			float TerrainPosX = CurrentBackground.transform.position.x;

			// Background, midground and near foreground spawn once their newest piece crosses x 0,
			// while foreground waits until -1024. Each layer adds at most one piece per frame.
			if (TerrainPosX < 0f) 
			{
				// The successor goes one width further right: a piece at -5 with TerrainWidth 1024
				// gets its next piece at 1019.
				SpawnBackgroundTerrain(CurrentBackground.transform.position.x + TerrainWidth);
			}
		}

		// check if the current foreground terrain is too far left
		if (CurrentForeground != null)
		{
			float TerrainPosX = CurrentForeground.transform.position.x;

			if (TerrainPosX < -1024) 
			{
				SpawnForegroundTerrain(CurrentForeground.transform.position.x + TerrainWidth);
			}
		}

		// check if the current midground terrain is too far left
		if (CurrentMidground != null)
		{
			float TerrainPosX = CurrentMidground.transform.position.x;
			
			if (TerrainPosX < 0f) 
			{
				// Midground steps by TerrainBackgroundWidth, which defaults to 4096.
				SpawnMidgroundTerrain(CurrentMidground.transform.position.x + TerrainBackgroundWidth);
			}
		}

		// check if the current near foreground terrain is too far left
		if (CurrentNearForeground != null)
		{
			float TerrainPosX = CurrentNearForeground.transform.position.x;
			
			if (TerrainPosX < 0f) 
			{
				SpawnNearForegroundTerrain(CurrentNearForeground.transform.position.x + TerrainNearForegroundWidth);
			}
		}
	}
	
	// Should spawn balloons
	public void SetCanSpawnBalloons(bool value)
	{
		CanSpawnBalloons = value;
	}
	
	// Should spawn obstacles
	public void SetCanSpawnObstacles(bool value)
	{
		CanSpawnObstacles = value;
	}
	
	// Should spawn hearts
	public void SetCanSpawnHearts(bool value)
	{
		// During Boss, hearts are forced off whatever the caller passes; leaving Boss doesn't turn
		// them back on.
		if (CurrentSection == TerrainSection.Boss)
		{
			value = false;
		}
		
		CanSpawnHearts = value;
	}
	
	// Should spawn letters
	public void SetCanSpawnLetters(bool value)
	{
		CanSpawnLetters = value;
	}

	
	// Sets up the speed transition
	public void StartSpeedTransition(float Target, float Duration)
	{
		
		SpeedTransitioning = true;
		SpeedTransitionStartTime = Time.timeSinceLevelLoad;
		SpeedTransitionEndTime = Time.timeSinceLevelLoad + Duration;
		SpeedTransitionEndSpeed = Target;
		// Starts from the current multiplier, so a call made mid-transition continues from the
		// present speed.
		SpeedTransitionStartSpeed = SpeedMultiplier;
	}
	
	// Monitors the speed transition
	protected void MonitorSpeedTransition()
	{
		if(Time.timeSinceLevelLoad > SpeedTransitionEndTime)
		{
			SpeedTransitioning = false;
			SpeedMultiplier = SpeedTransitionEndSpeed;
			
			return;
		}
		
		// t runs from 0 to 1 over the duration. Easing 0 to 1 over 1 s gives 0.5 at 0.5 s and
		// 0.15625 at 0.25 s.
		float t = (Time.timeSinceLevelLoad - SpeedTransitionStartTime) / (SpeedTransitionEndTime - SpeedTransitionStartTime);
        SpeedMultiplier = Mathf.SmoothStep(SpeedTransitionStartSpeed, SpeedTransitionEndSpeed, t); // update speed multiplier every frame until finished duration
	}
	
	protected IEnumerator IncreaseSpeedTemporarily(float Multiplier, float Duration)
	{
		// Eases up over 0.5 s and waits Duration + 1 s from this point. It then eases back to 1,
		// not to the earlier speed, and overlapping calls each run their own reset.
		StartSpeedTransition(Multiplier,0.5f);
		
		yield return new WaitForSeconds(Duration + 1);

		StartSpeedTransition(1, 0.5f);
	}
	
	// Temporarily increases the speed by a multiplier
	public void TemporarySpeedIncrease(float Multiplier, float Duration)
	{
		StartCoroutine(IncreaseSpeedTemporarily(Multiplier, Duration));
	}



    // Disable/enable all the spawning for timeshift and reverse pickup  
    public void DisableAllSpawning()
    {
        CanSpawnAnything = false;
    }
    
    public void EnableAllSpawning()
    {
        CanSpawnAnything = true;
    }
	
	// re-enables spawning, but new foreground terrain spawns no objects for the given seconds
	public void DisableSpawnForSeconds(float seconds)
	{
		CanSpawnAnything = true;

		// Only foreground spawns check this time: called at 30 s with 5, pieces spawned before 35
		// s get no objects.
		SpawnDisableTime = Time.timeSinceLevelLoad + seconds;
	}




    // Simple getters
    public GameObject GetCurrentForeground()
    {
        return CurrentForeground; 
    }

    public TerrainSection GetCurrentSection()
    {
        return CurrentSection;
    }

    void Awake () 
	{
		
	}
	
	void Start () 
	{
		// Forces normal time on load, since pausing sets time scale to 0 and that value persists
		// across scenes.
		Time.timeScale = 1;
		InitialiseTerrain();
	}
	
	void Update () 
	{
		// Spawning is checked every frame, while movement runs in fixed steps.
		MonitorTerrain();
	}
	
	void FixedUpdate () 
	{
		// Foreground at -512 with multiplier 0.5 and TempSpeedMultiplier 1 moves 256 units left
		// per second.
		ActualForeGroundSpeed.x = ForegroundSpeed * SpeedMultiplier * TempSpeedMultiplier;
		ActualMidGroundSpeed.x = MidgroundSpeed * SpeedMultiplier * TempSpeedMultiplier;
		ActualBackGroundSpeed.x = BackgroundSpeed * SpeedMultiplier * TempSpeedMultiplier;
		ActualNearForegroundSpeed.x = NearForegroundSpeed * SpeedMultiplier * TempSpeedMultiplier;

		NearForegroundParent.Translate(ActualNearForegroundSpeed * Time.deltaTime);
		ForegroundParent.Translate(ActualForeGroundSpeed * Time.deltaTime);
		MidgroundParent.Translate(ActualMidGroundSpeed * Time.deltaTime);
		BackgroundParent.Translate(ActualBackGroundSpeed * Time.deltaTime);
		
		// Re-centres a layer whose parent has passed -10000. With the parent at -10001 and a piece
		// at world 200, the piece is moved to -9801, and returning the parent to 0 carries it back
		// to 200.
		if (NearForegroundParent.transform.position.x < -10000f)
		{
			Vector3 tempResetVect = NearForegroundParent.position;
			
			for (int i = 0; i < ActiveNearForegroundTerrain.Count; i++)
			{
				ActiveNearForegroundTerrain[i].transform.Translate(tempResetVect.x,0,0);
			}
			
			NearForegroundParent.transform.position = new Vector3(0f,tempResetVect.y,tempResetVect.z);
		}
		
		if (ForegroundParent.transform.position.x < -10000f)
		{
			Vector3 tempResetVect = ForegroundParent.position;
			
			for (int i = 0; i < ActiveForegroundTerrain.Count; i++)
			{
				ActiveForegroundTerrain[i].transform.Translate(tempResetVect.x,0,0);
			}
			
			ForegroundParent.transform.position = new Vector3(0f,tempResetVect.y,tempResetVect.z);
		}
		
		if (MidgroundParent.transform.position.x < -10000f)
		{
			Vector3 tempResetVect = MidgroundParent.position;
			
			for (int i = 0; i < ActiveMidgroundTerrain.Count; i++)
			{
				ActiveMidgroundTerrain[i].transform.Translate(tempResetVect.x,0,0);
			}
			
			MidgroundParent.transform.position = new Vector3(0f,tempResetVect.y,tempResetVect.z);
		}
		
		if (BackgroundParent.transform.position.x < -10000f)
		{
			Vector3 tempResetVect = BackgroundParent.position;
			
			for (int i = 0; i < ActiveBackgroundTerrain.Count; i++)
			{
				ActiveBackgroundTerrain[i].transform.Translate(tempResetVect.x,0,0);
			}
			
			BackgroundParent.transform.position = new Vector3(0f,tempResetVect.y,tempResetVect.z);
		}
		
				
		// Recycle background objects for ones that go past the deletion point
		GameObject t;
		// Iterating backwards keeps RemoveAt from skipping the next element.
		for (int i = ActiveBackgroundTerrain.Count - 1; i >=0; i--)
		{
			t = ActiveBackgroundTerrain[i];
			if (t.transform.position.x < DeathDistance)
			{
				ActiveBackgroundTerrain.RemoveAt(i);
				Destroy(t);
			}
		}
		
		// Recycle midground objects for ones that go past the deletion point
		for (int i = ActiveMidgroundTerrain.Count - 1; i >=0; i--)
		{
			t = ActiveMidgroundTerrain[i];
			if (t.transform.position.x < DeathDistance)
			{
				ActiveMidgroundTerrain.RemoveAt(i);
				Destroy(t);
			}
		}
		
		// Recycle foreground objects for ones that go past the deletion point
		for (int i = ActiveForegroundTerrain.Count - 1; i >=0; i--)
		{
			t = ActiveForegroundTerrain[i];
			if (t.transform.position.x < DeathDistance)
			{
				ActiveForegroundTerrain.RemoveAt(i);
				// Foreground pieces hand their children back to the controller before destruction,
				// since they hold the spawned pickups and obstacles.
				GameControlScript.RecycleChildObjects(t.transform);
				Destroy(t);
			}
		}
		
		// Recycle near foreground objects for ones that go past the deletion point
		for (int i = ActiveNearForegroundTerrain.Count - 1; i >=0; i--)
		{
			t = ActiveNearForegroundTerrain[i];
			if (t.transform.position.x < DeathDistance)
			{
				ActiveNearForegroundTerrain.RemoveAt(i);
				Destroy(t);
			}
		}
		
		// Easing runs after movement, so an updated multiplier takes effect on the next fixed
		// step.
		if (SpeedTransitioning)
		{
			MonitorSpeedTransition();
		}
	}

	private void OnDrawGizmos()
	{
		// Editor-only icon drawn at this object's position; Unity looks the file up in the Gizmos
		// folder.
		Gizmos.DrawIcon(transform.position, "TerrainGizmo_30x30.png", true);
		Gizmos.color = Color.white;
	}
}
