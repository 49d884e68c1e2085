/*
 * Activates Google Play Games on Start and tries to sign in. ShowLeaderboard and ShowAchievements
 * open their UI directly when already authenticated; otherwise they authenticate first and open it
 * only on success. Every successful sign-in writes "SignedIn" = "true" to PlayerPrefs.
 */
using GooglePlayGames;
using UnityEngine;

public class SocialManager : MonoBehaviour
{
	public static string scoreLeaderboard = ShootnHuntClass.leaderboard_score;
	
	private void Start()
	{
		// Activation comes before Authenticate so that Social calls are served by Play Games.
		PlayGamesPlatform.Activate();
		
		GoogleSignIn();
	}
	
	private void GoogleSignIn()
	{
		Social.localUser.Authenticate(success =>
		{
			if (success)
			{
				// This flag persists across launches.
				PlayerPrefs.SetString("SignedIn", "true");
			}
		});
	}

	public void ShowLeaderboard()
	{
		if (Social.localUser.authenticated)
		{
			PlayGamesPlatform.Instance.ShowLeaderboardUI(scoreLeaderboard);
		}
		else
		{
			Social.localUser.Authenticate(success =>
			{
				if (success)
				{
					PlayerPrefs.SetString("SignedIn", "true");
					PlayGamesPlatform.Instance.ShowLeaderboardUI(scoreLeaderboard);
				}
			});
		}
	}

	public void ShowAchievements()
	{
		if (Social.localUser.authenticated)
		{
			Social.ShowAchievementsUI();
		}
		else
		{
			Social.localUser.Authenticate(success =>
			{
				if (success)
				{
					PlayerPrefs.SetString("SignedIn", "true");
					Social.ShowAchievementsUI();
				}
			});
		}
	}
}
