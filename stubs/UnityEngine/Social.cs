// Stand-in for Unity's Game Center: signing in succeeds; reported scores and achievements are kept and loaded back.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievementDescription
	{
		string id { get; }
	}

	public interface IAchievement
	{
		string id { get; }
	}

	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static void ResetAllAchievements(Action<bool> callback)
		{
			Social.Achievements.Clear();
			callback(true);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class Achievement : IAchievement, IAchievementDescription
		{
			public string id { get; set; }
		}

		class LocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("Game Center: signed in");
				callback(true);
			}
		}

		internal static readonly List<string> Achievements = new List<string>();
		internal static readonly Dictionary<string, List<long>> Scores = new Dictionary<string, List<long>>();

		public static ILocalUser localUser { get; } = new LocalUser();

		public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
		{
			callback(Achievements.ConvertAll(id => (IAchievementDescription)new Achievement { id = id }).ToArray());
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(Achievements.ConvertAll(id => (IAchievement)new Achievement { id = id }).ToArray());
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!Scores.ContainsKey(board))
				Scores[board] = new List<long>();
			Scores[board].Add(score);
			callback(true);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			// Progress below 100 is dropped, so loading achievements later gives only completed
			// ones, whereas Unity's Game Center keeps partial progress too.
			if (progress >= 100.0 && !Achievements.Contains(achievementID))
				Achievements.Add(achievementID);
			callback(true);
		}

		public static void ShowLeaderboardUI()
		{
			foreach (KeyValuePair<string, List<long>> board in Scores)
				Debug.Log("Game Center leaderboard " + board.Key + ": " + string.Join(", ", board.Value.ConvertAll(s => s.ToString()).ToArray()));
			if (Scores.Count == 0)
				Debug.Log("Game Center leaderboard: no scores");
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("Game Center achievements: " + (Achievements.Count == 0 ? "none" : string.Join(", ", Achievements.ToArray())));
		}
	}
}
