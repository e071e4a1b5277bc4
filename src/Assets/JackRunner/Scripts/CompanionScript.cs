/*
 * Moves the object along a scripted path: it slides from OpeningPosition to DurationPosition on
 * start, holds there, and after StartExit slides to ClosingPosition and destroys itself. A single
 * StartTime is reused as the clock origin for whichever phase is running, and each slide lasts
 * until the time of its curve's last key. While it exists it starts the death of any obstacle it
 * touches.
 */
using UnityEngine;

public class CompanionScript : MonoBehaviour 
{
    public GameController GameControlScript;

    public Vector3 OpeningPosition = Vector3.zero;
    public Vector3 DurationPosition = Vector3.zero;
    public Vector3 ClosingPosition = Vector3.zero;

    /// <summary>
    /// Curves are evaluated in seconds since the phase began, so with the default
    /// EaseInOut(0,0,1,1) each slide takes one second. Each curve needs at least one key, because
    /// the phase end time is read from its last key.
    /// </summary>
    public AnimationCurve OpeningLerp = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public AnimationCurve ClosingLerp = AnimationCurve.EaseInOut(0, 0, 1, 1);

    protected float StartTime = 0;
    protected bool bStarted = false;
    protected bool bEnded = false;

    //======================================================
    public void StartExit()
    {
        bEnded = true;
        StartTime = Time.timeSinceLevelLoad;
    }

    //======================================================
    void MonitorMovement()
    {
        if (bStarted == false)
        {
            transform.position = Vector3.Lerp(OpeningPosition, DurationPosition, OpeningLerp.Evaluate(Time.timeSinceLevelLoad - StartTime));            
            // For example, a start at 3.0 s with a curve ending at 1.0 s ends the opening at 4.0
            // s, and the position is then set exactly to DurationPosition.
            if (Time.timeSinceLevelLoad >= (OpeningLerp.keys[OpeningLerp.length -1].time + StartTime))
            {
                bStarted = true;
                // StartTime is reset here so the clock restarts for the next phase.
                StartTime = Time.timeSinceLevelLoad;
                transform.position = DurationPosition;
            }
        }

        if (bEnded == true)
        {
            transform.position = Vector3.Lerp(DurationPosition, ClosingPosition, ClosingLerp.Evaluate(Time.timeSinceLevelLoad - StartTime));
            if(Time.timeSinceLevelLoad >= StartTime + ClosingLerp.keys[ClosingLerp.length -1].time)
            {
                Destroy(gameObject);
            }
        }
    }

    //======================================================
	void Start () 
    {
        StartTime = Time.timeSinceLevelLoad;
        transform.position = OpeningPosition;
	}
	
    //======================================================
	void Update () 
    {
        MonitorMovement();
	}

    //======================================================
    void FixedUpdate()
    {
        // Wakes the body on every physics step so the physics simulation keeps processing it.
        if (rigidbody.IsSleeping()) { rigidbody.WakeUp(); }
    }

    //======================================================
    void OnTriggerEnter(Collider other)
    {
        // Expects every collider tagged Obstacle to carry a PickupControlTwo.
        if (other.tag == "Obstacle")
        {
            other.GetComponent<PickupControlTwo>().StartDeath();
        }
    }
}
