/*
 * Wraps Unity's Social API for Game Center. Start authenticates the local user, and when that
 * succeeds the Setup callback fills two lists with the ids of all achievement descriptions and of
 * the player's achievements. The public methods report scores and achievements, and open the
 * built-in screens.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using System.Collections.Generic;

public class GameCenterControl : MonoBehaviour
{
	public string LeaderBoards;
	public List<string> AchievementDescriptions;
	public List<string> AchievementsCompleted;

	protected GameCenterPlatform GameCenterInstance;
	public bool bDevMode = true;

	public GameCenterControl ()
	{

	}

	public void IgnoreResult(bool bVal)
	{

	}

	public void AchievementCheck(bool bVal)
	{

	}
	
	public void Setup(bool bSuccess)
	{
		if (bDevMode){
			// When bDevMode is on (it defaults to true), every Setup call resets the player's
			// achievements, even if authentication failed.
			GameCenterPlatform.ResetAllAchievements (IgnoreResult);	
		}
		if (bSuccess) {
			LoadAchievementDescriptions();
			LoadCompletedAchievements ();
		}
	}

	public void OpenLeaderBoards()
	{
		Social.ShowLeaderboardUI();
	}

	public void SavePointsToGameCenter(int iPointsVal)
	{
		Social.ReportScore(iPointsVal, LeaderBoards, IgnoreResult);
	}

	public void OpenAchievements()
	{
		Social.ShowAchievementsUI();
	}

	private void LoadAchievementDescriptions()
	{
		Social.LoadAchievementDescriptions (AcquireAchievementDescriptions);
	}

	private void AcquireAchievementDescriptions (IAchievementDescription[] descriptions)
	{
		foreach (IAchievementDescription description in descriptions) {
			AchievementDescriptions.Add (description.id);
		}
	}
	
	private void LoadCompletedAchievements()
	{
		Social.LoadAchievements (AcquireCompletedAchievements);
	}

	private void AcquireCompletedAchievements (IAchievement[] Achieve)
	{
		foreach (IAchievement Achievement in Achieve) {
			AchievementsCompleted.Add (Achievement.id);		
		}
	}

	public void ReportNewAchievement(string NewID)
	{
		// A progress of 100.0 reports the achievement as fully earned. AchievementCheck receives
		// the result and ignores it.
		Social.ReportProgress(NewID, 100.0, AchievementCheck);
	}
	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad(gameObject);
		// Awake runs before Start asks for authentication, so these lists already exist when the
		// load callbacks append to them.
		AchievementDescriptions = new List<string>();
		AchievementsCompleted = new List<string>();


	}
	
	void Start () {
		Social.localUser.Authenticate(Setup);
	}

}
