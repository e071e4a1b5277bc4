/*
 * Bobs the object vertically every frame by sampling a curve against time since level load.
 */
using UnityEngine;

public class PowerupBounceScript : MonoBehaviour
{
    public AnimationCurve BounceCurve;
    public float BounceScale;
    public float StartHeight;

    void Start()
    {

    }

    void Update()
    {
        Vector3 pos = transform.localPosition;
        // Only local y changes; e.g. start 1, scale 2, curve 0.5 gives y 2.
        pos.y = StartHeight + BounceScale * BounceCurve.Evaluate(Time.timeSinceLevelLoad);
        transform.localPosition = pos;
    }
}
