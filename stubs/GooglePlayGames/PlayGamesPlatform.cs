// Stand-in for the Google Play Games plug-in: sign-in, leaderboards and achievements kept in memory, their screens printed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			Console.WriteLine(PlayGamesPlatform.refuseSignIn ? "Play Games: sign-in failed" : "Play Games: signed in");
			authenticated = !PlayGamesPlatform.refuseSignIn;
			callback(authenticated);
		}
	}

	public class PlayGamesPlatform : ISocialPlatform
	{
		// A test sets this to have every sign-in refused.
		public static bool refuseSignIn;
		public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();

		public Dictionary<string, long> scores = new Dictionary<string, long>();
		public Dictionary<string, int> achievements = new Dictionary<string, int>();
		public ILocalUser localUser { get; } = new PlayGamesLocalUser();

		/// <summary>
		/// Each call makes a new, empty Instance here; the real Activate reuses its single
		/// Instance.
		/// </summary>
		public static void Activate() => Social.Active = Instance = new PlayGamesPlatform();

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			scores.TryGetValue(board, out long best);
			scores[board] = Math.Max(best, score);
			callback(true);
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			achievements.TryGetValue(achievementID, out int done);
			// Steps add up without limit here; the real service stops an incremental achievement
			// at its total.
			achievements[achievementID] = done + steps;
			callback(true);
		}

		public void ShowLeaderboardUI(string leaderboardId) =>
			Console.WriteLine($"leaderboard {leaderboardId}: " + (scores.TryGetValue(leaderboardId, out long best) ? "best " + best : "no score"));

		public void ShowAchievementsUI()
		{
			Console.WriteLine("achievements:" + (achievements.Count == 0 ? " none" : ""));
			foreach (var a in achievements) Console.WriteLine($"  {a.Key}: {a.Value} steps");
		}
	}
}
