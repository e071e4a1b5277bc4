/*
 * Shows timed tutorial prompts counted from Start. The touch prompt spawns after TouchDelay
 * seconds and the move prompt after MoveDelay, both as children of this object. Once Duration
 * passes, the object destroys itself, and its prompts go with it. If the DisableTutorial
 * preference is 1, it tells the game controller to skip the tutorial and removes itself at once.
 */
using UnityEngine;

public class TutorialControl : MonoBehaviour
{

	public GameObject TouchTutorial;
	public GameObject MoveTutorial;
	
	public float TouchDelay = 2f;
	public float MoveDelay = 6f;
	public float Duration = 20f;

	protected GameController GameControlScript;
	/// <summary>
	/// Latches so that each prompt spawns at most once.
	/// </summary>
	protected bool bTouch;
	protected bool bMove;
	protected GameObject gObj;
	protected Vector3 vVect = Vector3.zero;

	protected float StartTime;
	
	void Awake()
	{
	
	}
	
	void Start ()
	{
		GameControlScript = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		
		// if the player wants to skip the tutorial, destroy this instance
		if (PlayerPrefs.GetInt("DisableTutorial", 0) == 1)
		{
			GameControlScript.SkipTutorial();
			Destroy(gameObject);
		}
		
		StartTime = Time.timeSinceLevelLoad;
	}
	
	void Update()
	{
	}

	void FixedUpdate ()
	{
		// With the defaults, the touch prompt appears after 2 s, the move prompt after 6 s, and
		// everything is removed at 20 s of level time.
		if (Time.timeSinceLevelLoad - StartTime > TouchDelay && !bTouch)
		{
			bTouch = true;
			gObj = (GameObject) Instantiate(TouchTutorial);
			gObj.transform.parent = transform;
		}
		
		if (Time.timeSinceLevelLoad - StartTime > MoveDelay && !bMove)
		{
			bMove = true;
			gObj = (GameObject) Instantiate(MoveTutorial);
			gObj.transform.parent = transform;
		}

		if (Time.timeSinceLevelLoad - StartTime >= Duration)
		{
			Destroy(gameObject);
		}
	}
}
