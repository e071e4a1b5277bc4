/*
 * Each frame, sets local X between StartX and EndX by evaluating Curve at the time since the level
 * loaded, keeping Y and Z.
 */
using UnityEngine;

public class JackPoseAnimation : MonoBehaviour
{
	public float StartX;
	public float EndX;
	public AnimationCurve Curve = AnimationCurve.EaseInOut(0, 0, 1, 1);

	void Start ()
	{
	
	}
	
	void Update ()
	{
		Vector3 Pos = transform.localPosition;
		Pos.x = Mathf.Lerp(StartX, EndX, Curve.Evaluate(Time.timeSinceLevelLoad));
		transform.localPosition = Pos;
	}
}
