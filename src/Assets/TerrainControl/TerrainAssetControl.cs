/*
 * Fills one terrain piece with pickups and obstacles. Each Spawn method walks its list of marker
 * transforms and, at each marker, spawns either always or with the given chance. It takes the
 * object from the game controller and places it at the marker's local position under this piece.
 * Letters use a single marker and a chance gate, then ask the controller which powerup may appear.
 * GameControlScript must be set before any Spawn call.
 */
using UnityEngine;
using System.Collections.Generic;

public class TerrainAssetControl : MonoBehaviour
{

	public bool RandomiseOrbSpawn = true;
	public float OrbSpawnRate = 0.25f;
	
	public bool RandomiseObstacleSpawn = true;
	public float ObstacleSpawnRate = 0.25f;
	
	public bool RandomiseHeartSpawn = true;
	public float HeartSpawnRate = 0.05f;
	
	public float PowerupSpawnRate = 0.5f;
	
	public GameController GameControlScript;
	
	public TerrainType Type;
	public List<Transform> OrbPositionStore;
	public List<Transform> HighOrbPositionStore;
	public List<Transform> ObstaclePositionStore;
	public List<Transform> HeartPositionStore;
	
	public Transform PowerupPosition;
	public GameObject PowerupPrefab;

	public void SpawnBalloons()
	{
		foreach(Transform T in OrbPositionStore)
		{
			// Random.value lies in [0,1], so a rate of 0.25 spawns at about one marker in four and
			// a rate of 0 at none.
			if (!RandomiseOrbSpawn || (RandomiseOrbSpawn && Random.value < OrbSpawnRate))
			{
				CreateLowBalloon(T);
			}
		}
		
		// High markers share the orb settings but draw from the mid balloon source.
		foreach(Transform T in HighOrbPositionStore)
		{
			if (!RandomiseOrbSpawn || (RandomiseOrbSpawn && Random.value < OrbSpawnRate))
			{
				CreateMidBalloon(T);
			}
		}
	}
	
	public void SpawnHearts()
	{
		foreach(Transform T in HeartPositionStore)
		{
			if (!RandomiseHeartSpawn || (RandomiseHeartSpawn && Random.value < HeartSpawnRate))
			{
				CreateHeart(T);
			}
		}
	}

	public void SpawnObstacles(bool InWoods)
	{
		foreach(Transform T in ObstaclePositionStore)
		{
			if (!RandomiseObstacleSpawn || (RandomiseObstacleSpawn && Random.value < ObstacleSpawnRate))
			{
				CreateObstacle(T, InWoods);
			}
		}
	}

	private void CreateLowBalloon(Transform tTrans)
	{
		GameObject Obj = GameControlScript.SpawnRecycledLowBalloon();

		// A null from the controller skips this marker.
		if (Obj != null)
		{
			Obj.transform.parent = transform;
			Obj.transform.localPosition = tTrans.localPosition;

			// The marker's local height becomes the bounce script's StartHeight.
			Obj.GetComponent<PowerupBounceScript>().StartHeight = tTrans.localPosition.y;
		}
	}
	
	private void CreateMidBalloon(Transform tTrans)
	{
		GameObject Obj = GameControlScript.SpawnRecycledMidBalloon();
		
		if (Obj != null)
		{
			Obj.transform.parent = transform;
			Obj.transform.localPosition = tTrans.localPosition;

			Obj.GetComponent<PowerupBounceScript>().StartHeight = tTrans.localPosition.y;
		}
	}
	
	private void CreateHeart(Transform tTrans)
	{
		GameObject Obj = GameControlScript.SpawnRecycledHeart();
		
		if (Obj != null)
		{
			Obj.transform.parent = transform;
			Obj.transform.localPosition = tTrans.localPosition;

			Obj.GetComponent<PowerupBounceScript>().StartHeight = tTrans.localPosition.y;
		}
	}
	
	private void CreateObstacle(Transform tTrans, bool InWoods)
	{
		GameObject Obj = GameControlScript.SpawnRecycledObstacle(InWoods);

		if (Obj != null)
		{
			// Obstacles get only a parent and a position, with no StartHeight.
			Obj.transform.parent = transform;
			Obj.transform.localPosition = tTrans.localPosition;
		}
	}
	
	public void SpawnLetters()
	{
		if(PowerupPosition == null)
		{
			return;
		}
		
		// Chance gate: with PowerupSpawnRate 0.5, a roll of 0.7 returns early and a roll of 0.3
		// continues.
		if (Random.value >= PowerupSpawnRate)
		{
			return;
		}
		
		JackPowerup newPowerup = GameControlScript.CanSpawnLetter();

		if (newPowerup != JackPowerup.None_00) // if a letter was found, then that letter can spawn
		{
			// Unlike the other pickups, letters are freshly instantiated at the marker's world
			// position.
			GameObject newLetter = (GameObject)Instantiate(PowerupPrefab, PowerupPosition.position, Quaternion.identity);
			newLetter.transform.parent = transform;
			
			PickupControlTwo newLetterPickUpscript = newLetter.GetComponent<PickupControlTwo>();
			
			newLetterPickUpscript.GameControlScript = GameControlScript;

			GameControlScript.LettersAdd(newLetter);
			
			// Only these four powerups set a Method; any other value leaves the prefab's default.
			switch (newPowerup)
			{
				case JackPowerup.LaserGun_01:
				{
					newLetterPickUpscript.Method = PickUpMethod.Powerup_LaserGun;
					break;
				}
				case JackPowerup.HatCharge_03:
				{
					newLetterPickUpscript.Method = PickUpMethod.Powerup_HatCharge;
					break;
				}
				case JackPowerup.Companion_04:
				{
					newLetterPickUpscript.Method = PickUpMethod.Powerup_Companion;
					break;
				}
				case JackPowerup.DoubleTap_05:
				{
					newLetterPickUpscript.Method = PickUpMethod.Powerup_DoubleTap;
					break;
				}
			}
			
			// Uses the marker's local height, as the other pickups do.
			newLetter.GetComponent<PowerupBounceScript>().StartHeight = PowerupPosition.localPosition.y;
		}
	}
}
