/*
 * Each physics step, sets this object's Z rotation in degrees to SwingCurve at the time since the
 * level loaded, multiplied by SwingScale.
 */
using UnityEngine;
 
public class SwingingTyre : MonoBehaviour
{
	public float ElapsedTime;
	public AnimationCurve SwingCurve = AnimationCurve.Linear(0f,0f,1f,1f);
	public float SwingScale = 1f;
	 
	//Use this for initialization
	void Start ()
	{
		ElapsedTime = 0f;
	}
	
	void FixedUpdate ()
	{
		float NewRot = SwingCurve.Evaluate(Time.timeSinceLevelLoad);
		
		transform.rotation = Quaternion.Euler(0f, 0f, NewRot * SwingScale);
	}
}
