/*
 * Keeps a shadow at a fixed height while it follows x and z. After StartJumpCurve, it scales the
 * shadow by ScaleCurve over the seconds since the jump began.
 */
using UnityEngine;

public class ShadowComponent : MonoBehaviour 
{
    public float FixedHeight;
    public AnimationCurve ScaleCurve;

    protected bool IsJumping;
    protected float JumpTime;

	void Start () 
    {
	
	}

	void Update () 
    {
        Vector3 Position = transform.position;
        Position.y = FixedHeight;
        transform.position = Position;

        if (IsJumping == true)
        {
            float fScale = ScaleCurve.Evaluate( Time.timeSinceLevelLoad - JumpTime);
            transform.localScale = new Vector3(fScale, fScale, 1.0f);

            // The jump ends once the elapsed time passes the last key's time, and the scale stays
            // at its last value. ScaleCurve needs at least one key.
            if ( (Time.timeSinceLevelLoad - JumpTime) > ScaleCurve.keys[ScaleCurve.length -1].time)
            {
                IsJumping = false;
            }
        }
	}

    public void StartJumpCurve()
    {
        IsJumping = true;
        JumpTime = Time.timeSinceLevelLoad;
    }
}
