/*
 * When a trigger tagged PickUp enters and its PickupControlTwo reports live, applies the pickup's
 * effect through GameController. It then awards the pickup's Value rounded to whole points (for
 * example, 7.6 gives 8) and starts the pickup's death.
 */
using UnityEngine;

public class PickupCollectionScript : MonoBehaviour
{
	public GameController GameControlScript;
	
	private void OnTriggerEnter(Collider Other)
	{
		if(Other.tag != "PickUp")
			return;
		
		// Find the pickup controller script
		PickupControlTwo PickScript = Other.GetComponent<PickupControlTwo>();
		
		// Pickups that do not report live are skipped entirely, so they award neither an effect
		// nor points.
		if(!PickScript.GetLiveStatus())
			return;
		
		// Check the type and honour it now mofos
		switch(PickScript.Method)
		{
			case PickUpMethod.Heart:
			{
				GameControlScript.Collect_Hearts();
				break;
			}
			
			case PickUpMethod.Balloon:
			{
				GameControlScript.Collect_Balloon(false);
				break;
			}
			
			case PickUpMethod.Powerup_LaserGun:
			{
				GameControlScript.PowerUpAcquired(JackPowerup.LaserGun_01);
				break;
			}
			
			case PickUpMethod.Powerup_HatCharge:
			{
				GameControlScript.PowerUpAcquired(JackPowerup.HatCharge_03);
				break;
			}
			
			case PickUpMethod.Powerup_Companion:
			{
				GameControlScript.PowerUpAcquired(JackPowerup.Companion_04);
				break;
			}
			
			case PickUpMethod.Powerup_DoubleTap:
			{
				GameControlScript.PowerUpAcquired(JackPowerup.DoubleTap_05);
				break;
			}
			
			// Any other method applies no effect but still awards points and starts the death
			// below.
			default:
			{
				break;
			}
			
		} // switch
		
		// Award points
		GameControlScript.AddPoints(Mathf.RoundToInt(PickScript.Value));

		// Kill the little sucker
		PickScript.StartDeath(); // Now!
	}
}
