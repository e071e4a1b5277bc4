using UnityEngine;

public class GunComponent : MonoBehaviour
{
    public GameController GameControlScript;
    public Transform RotationObject;
    public Transform SpawnPosition;
    public bool FlipRotation;
    public float ReloadTime = 0.5f;
    public AudioSource SoundEffect;
    protected float ProjectileNextSpawnTime;
    protected bool CanShoot = true;
	
	/// <summary>
	/// The Asin of vertical offset over distance stays within -90 to 90 degrees, so facing comes
	/// from FlipRotation, not from the target.
	/// </summary>
	public void RotateObject(Vector3 TargetPos)
	{
		
		// borrowed this snippet from here http://answers.unity3d.com/questions/102790/top-down-view-with-rotation-to-follow-mouse.html
		
		// pythagoras distance from mouse to player
		float Side1 = Vector3.Distance(RotationObject.position, TargetPos);// a ?
		
		float Side2 = (RotationObject.position.y - TargetPos.y);// b
		// A target 10 away and 5 below gives Asin(0.5), which is 30 degrees. A target at
		// RotationObject makes Side1 zero.
		float Result = Mathf.Asin(Side2 / Side1);
		
		// Determine the direction to flip
		if(FlipRotation)
			RotationObject.rotation = Quaternion.Euler(0, 0, Result * Mathf.Rad2Deg);
		else
			RotationObject.rotation = Quaternion.Euler(0, 0, -(Result * Mathf.Rad2Deg));
	}
	
	/// <summary>
	/// Fires only when CanShoot is set and ReloadTime has passed since the last shot.
	/// </summary>
	public void FireProjectile()
	{
		// Check if we can shoot yet
		if(!CanShoot)
			return;
		
		// Check if we can shoot yet
		if(Time.timeSinceLevelLoad < ProjectileNextSpawnTime)
			return;
		
        // Ask the controller to spawn a beam shot
        GameObject Obj = GameControlScript.SpawnRecycledBullet();

        // Then work with it
        Obj.transform.position = SpawnPosition.position;

        // Flip the rotation if neccessary
        if (FlipRotation)
            Obj.transform.rotation = RotationObject.transform.rotation * Quaternion.Euler(0, 0, 180);
        else
            Obj.transform.rotation = RotationObject.transform.rotation;

        // Calculate the next valid spawn time
        ProjectileNextSpawnTime = Time.timeSinceLevelLoad + ReloadTime;
		
		// Sound effect if available
		if(SoundEffect != null)
			SoundEffect.Play();
	}
	
	public void Enable()
	{
		// Enable and Disable gate firing only. Show and Hide also toggle the renderer.
		CanShoot = true;
	}
	
	public void Disable()
	{
		CanShoot = false;
	}
	
	public void Show()
	{
		CanShoot = true;
		renderer.enabled = true;
	}
	
	public void Hide()
	{
		CanShoot = false;
		renderer.enabled = false;
	}
	
    void Awake()
    {
        // The first shot is also held back by ReloadTime after the object wakes.
        ProjectileNextSpawnTime = Time.timeSinceLevelLoad + ReloadTime;
    }
}
