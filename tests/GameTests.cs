/*
 * Plays the game end to end: xUnit builds a new instance per test, whose constructor launches a
 * fresh scene, and each test sends typed commands through Game.Command, checking both what they
 * print and the scene objects that Game exposes. Launch points PlayerPrefs at this test's own temp
 * file, sends console output into a StringWriter and rebuilds the scene, so saved values carry
 * from one Launch to the next within a test but not between tests. Do empties that writer, runs
 * its commands and returns only what they printed, while Aim steers the crosshair by tilting
 * toward a flying object. Game, Engine, the console and the prefs path are all static and shared,
 * which is why test parallelization is switched off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ChartboostSDK;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static ShootnHuntClass;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scene that example/ builds, through its typed commands.
public class GameTests : IDisposable
{
	StringWriter output = new StringWriter();
	/// <summary>
	/// GetTempFileName creates the file empty, so PlayerPrefs reads no saved values at the first
	/// launch; Dispose deletes it.
	/// </summary>
	string prefs = Path.GetTempFileName();
	HUDmanager hud => Game.hud;
	Vector3 crosshair => Game.shootManager.transform.position;

	public GameTests()
	{
		// The flag is static and outlives any test that set it, so it is cleared before the first
		// launch.
		PlayGamesPlatform.refuseSignIn = false;
		Launch();
	}

	public void Dispose() => File.Delete(prefs);

	// A fresh launch, with statics as a new process has them and this test's own PlayerPrefs file.
	void Launch()
	{
		// Engine.Load does not reset this static, so each launch clears it here, as a new process
		// would.
		HUDmanager.gameStarted = false;
		PlayerPrefs.path = prefs;
		// Set before Build, so lines printed while Start runs, such as the banner ad and the
		// sign-in, land in output for the first assertions.
		Console.SetOut(output);
		Game.Build();
	}

	// What the commands print.
	string Do(params string[] commands)
	{
		// Whatever Launch printed stays in output until the first Do, which is why the launch test
		// reads output directly.
		output.GetStringBuilder().Clear();
		foreach (var command in commands) Game.Command(command);
		return output.ToString();
	}

	/// <summary>
	/// The timer test shows the round starting between 3.9 and 4.1 s after play, so after 5 s it is
	/// under way.
	/// </summary>
	void Play() => Do("play", "wait 5");

	/// <summary>
	/// A snapshot: the list does not follow later spawns or removals.
	/// </summary>
	List<Transform> Flying() => Enumerable.Range(0, Game.levelManager.targetsParent.childCount).Select(Game.levelManager.targetsParent.GetChild).ToList();

	// Tilts the crosshair onto the first one flying in range, replaying when the round is over.
	Transform Aim(string name)
	{
		// Each pass does one thing: it replays if the round has ended, waits 0.1 s if no such
		// object lies between x = -7 and 5 with its collider enabled, returns the object once it
		// is within 0.2 on both axes, or else tilts toward it. For example, an offset of (0.3,
		// -0.8) sends "tilt 0.6 -1 -1", with the y part clamped to -1.
		for (int i = 0; i < 5000; i++)
		{
			if (!HUDmanager.gameStarted) Do("replay");
			var t = Flying().FirstOrDefault(t => t.name == name && t.position.x > -7 && t.position.x < 5 && t.GetComponent<Collider>().enabled);
			if (t == null) { Do("wait 0.1"); continue; }
			var d = t.position - crosshair;
			if (Math.Abs(d.x) < 0.2f && Math.Abs(d.y) < 0.2f) return t;
			// Formatted invariantly, so the decimal point survives Command's invariant-culture
			// parse.
			Do(FormattableString.Invariant($"tilt {Math.Clamp(d.x * 2, -1, 1)} {Math.Clamp(d.y * 2, -1, 1)} -1"));
		}
		throw new Exception("no " + name + " in range");
	}

	(float, bool, bool) Sound() => (AudioListener.volume, Game.audioManager.mainMenuSoundBan.enabled, Game.audioManager.gameOverMenuSoundBan.enabled);

	[Fact]
	public void LaunchShowsTheMenuRestoresSoundLoadsAdsAndSignsIn()
	{
		Assert.True(hud.mainMenuPanel.activeSelf);
		Assert.Equal((1, false, false), Sound());
		Assert.Contains("ad: Google smart banner YOUR_BANNER_AD_UNIT_ID at the Bottom", output.ToString());
		Assert.Equal("true", PlayerPrefs.GetString("SignedIn"));
		Assert.True(Chartboost.hasInterstitial(CBLocation.GameOver));
		Assert.Equal("15", hud.timeText.text);
	}

	[Fact]
	public void PlaySlidesTheMenuOutThenStartsTheRoundAndTheTimer()
	{
		Assert.StartsWith("sound: click\nanimation: MainMenu SlideOut\ntime", Do("play"));
		Assert.Contains("animation: GameStart", Do("wait 1"));
		Do("wait 3.9");
		Assert.False(HUDmanager.gameStarted);
		Do("wait 0.2");
		Assert.True(HUDmanager.gameStarted);
		Assert.NotEmpty(Flying());
		Do("wait 4");
		Assert.Equal(("11", Color.white), (hud.timeText.text, hud.timeText.color));
		Do("wait 1");
		// The timer text turns yellow when it reaches 10.
		Assert.Equal(("10", Color.yellow), (hud.timeText.text, hud.timeText.color));
	}

	[Fact]
	public void DucksAndTargetsSpawnAtTheirPointsFlyAcrossAndLeave()
	{
		Play();
		var seen = new HashSet<Transform>();
		// Four rounds of 160 waits of 0.1 s each, with a replay between them; Where(seen.Add) lets
		// each object through only the first time it is seen.
		for (int round = 0; round < 4; round++, Do("replay"))
			for (int i = 0; i < 160; i++, Do("wait 0.1"))
				foreach (var t in Flying().Where(seen.Add))
				{
					var points = t.name == "Duck" ? Game.levelManager.duckSpawnPoints : Game.levelManager.targetSpawnPoints;
					// Matched by exact height, so each newcomer must still be at its spawn point's
					// y, and the three heights of one kind must differ.
					var point = points.Single(p => p.position.y == t.position.y).GetComponent<SpriteRenderer>();
					var body = t.GetComponent<SpriteRenderer>();
					var back = t.GetChild(0).GetComponent<SpriteRenderer>();
					// The body takes the spawn point's sorting layer and order, and its back the
					// same layer one order lower.
					Assert.Equal((point.sortingLayerName, point.sortingOrder, point.sortingLayerName, point.sortingOrder - 1),
						(body.sortingLayerName, body.sortingOrder, back.sortingLayerName, back.sortingOrder));
				}
		int ducks = seen.Count(t => t.name == "Duck");
		Assert.Equal(seen.Count - ducks, seen.Count(t => t.name == "Target"));
		// Ducks make up between 45% and 95% of everything spawned; the rest are targets.
		Assert.InRange(ducks, seen.Count * 0.45, seen.Count * 0.95);
		Assert.NotEmpty(seen.Except(Flying()));
		Assert.All(Flying(), t => Assert.True(t.position.x < 9.5f));
	}

	[Theory]
	[InlineData(5, 1.6f)]
	[InlineData(10, 2f)]
	[InlineData(45, 3.5f)]
	[InlineData(200, 5f)]
	public void SpawnSpeedFollowsElapsedPlayTime(int elapsedTime, float speed)
	{
		Play();
		Game.levelManager.elapsedTime = elapsedTime;
		Do("wait 0.2");
		var before = Flying();
		Do("wait 1.5");
		Assert.NotEmpty(Flying().Except(before));
		// Only objects spawned after elapsedTime was set must move at the given speed; for
		// example, 45 s gives 3.5.
		Assert.All(Flying().Except(before), t => Assert.Equal(speed, t.GetComponent<MoveTarget>().speed));
	}

	[Fact]
	public void TiltMovesTheCrosshairFromTheCalibratedPoseWithinTheScreen()
	{
		Do("tilt 0 0.5 -0.866", "play", "wait 6");
		// The tilt held when play was pressed is the rest pose: 6 s later the crosshair is back at
		// the origin.
		Assert.True(Math.Abs(crosshair.x) + Math.Abs(crosshair.y) < 0.01f);
		Do("tilt 1 1 -1", "wait 3");
		Assert.InRange(crosshair.x, 8.3f, 8.6f);
		// Held at full tilt, y settles near the yMax of 4 set in Build.
		Assert.InRange(crosshair.y, 3.9f, 4.3f);
	}

	[Fact]
	public void AHitScoresAddsTimeAndAchievementsAndTheDuckFallsUnhittable()
	{
		Assert.DoesNotContain("gunshot", Do("tap"));
		Play();
		Assert.Contains("sound: gunshot", Do("tap"));
		Assert.Equal("0", hud.hitsText.text);
		var duck = Aim("Duck");
		// A collider on another layer, between the crosshair and the duck, is outside the ray's mask.
		var cloud = new GameObject("Cloud").AddComponent<Collider>();
		cloud.size = new Vector3(20, 20, 0.1f);
		cloud.transform.position = new Vector3(0, 0, 0.5f);
		int time = int.Parse(hud.timeText.text);
		Assert.Contains("sound: gunshot", Do("tap"));
		// One hit adds one to the hits and one second to the timer.
		Assert.Equal(("1", "" + (time + 1)), (hud.hitsText.text, hud.timeText.text));
		// Child 0 is the back; the hit adds one more object under the duck.
		Assert.Equal(2, duck.childCount);
		Assert.Contains(Engine.objects, o => o.name == "+10(Clone)");
		string shown = Do("achievements");
		foreach (var id in new[] { achievement_hunt_100_ducks, achievement_hunt_500_ducks, achievement_shoot_a_total_of_5000_targets_n_ducks })
			Assert.Contains(id + ": 1 steps", shown);
		Assert.DoesNotContain(achievement_shoot_100_targets, shown);
		// A second tap on the same duck, now falling, leaves the hits at 1.
		Do("tap");
		Assert.Equal("1", hud.hitsText.text);
		Assert.True(duck.GetComponent<MoveTarget>().direction.y < 0);
		Do("wait 5");
		Assert.DoesNotContain(duck, Flying());
	}

	[Fact]
	public void ATargetHitAdvancesTheTargetAchievements()
	{
		Play();
		Aim("Target");
		string shown = Do("tap", "achievements");
		Assert.Contains(achievement_shoot_100_targets + ": 1 steps", shown);
		Assert.Contains(achievement_shoot_500_targets + ": 1 steps", shown);
		Assert.DoesNotContain(achievement_hunt_100_ducks, shown);
	}

	[Fact]
	public void TimeOutStopsTheRoundAndSavesAndReportsABeatenHighScore()
	{
		Play();
		Aim("Duck");
		// The 15 s plus the second from the hit run out within the 17 s wait.
		Assert.Contains("sound: time out\nanimation: GameOverPanel SlideIn", Do("tap", "wait 17"));
		// One hit is worth 10 points.
		Assert.Equal(("Score: 10", Color.yellow), (hud.scoreText.text, hud.scoreText.color));
		Assert.Equal(("High Score: 10", Color.white), (hud.highScoreText.text, hud.highScoreText.color));
		Assert.Equal(10, PlayerPrefs.GetInt("HighScore"));
		Assert.Contains($"leaderboard {leaderboard_score}: best 10", Do("leaderboard"));
		var left = Flying();
		// Time added after the round is over neither restarts the timer nor spawns anything.
		HUDmanager.AddTime(5);
		Assert.DoesNotContain("time out", Do("wait 2"));
		Assert.Equal("0", hud.timeText.text);
		Assert.Empty(Flying().Except(left));
	}

	[Fact]
	public void ALowerScoreKeepsTheHighScoreAndReportsNothing()
	{
		// Written to this test's file before the relaunch, standing for a score saved in an
		// earlier session.
		PlayerPrefs.SetInt("HighScore", 50);
		Launch();
		Play();
		// A score of 0 after 16 s does not beat 50, so nothing reaches the leaderboard.
		Assert.Contains(": no score", Do("wait 16", "leaderboard"));
		Assert.Equal(("High Score: 50", Color.yellow), (hud.highScoreText.text, hud.highScoreText.color));
		Assert.Equal(50, PlayerPrefs.GetInt("HighScore"));
	}

	[Fact]
	public void ReplayRestartsAtOnceAndRequestsANewInterstitial()
	{
		Play();
		Aim("Duck");
		// The two ads use up the Chartboost and Google interstitials, and the tilt is set before
		// the replay.
		Do("tap", "wait 17", "ad", "ad", "tilt 0.3 0 -0.95");
		Assert.Contains("sound: click\nanimation: GameOverPanel SlideOut", Do("replay"));
		var aim = crosshair;
		Assert.Equal("0", hud.hitsText.text);
		// Replay starts the round with no menu delay: elapsedTime stays under 1 and a new object
		// sits at the spawn x of -10.
		Assert.InRange(Game.levelManager.elapsedTime, 0, 1);
		Assert.Contains(Flying(), t => t.position.x == -10);
		Do("wait 0.9");
		Assert.Equal("14", hud.timeText.text);
		// The tilt set before replay no longer moves the crosshair.
		Assert.Equal(aim.x, crosshair.x, 0.01);
		Assert.Contains("ad: Google interstitial", Do("ad"));
	}

	[Fact]
	public void InterstitialIsChartboostsThenGooglesThenNone()
	{
		Assert.Contains("ad: Chartboost interstitial", Do("ad"));
		Assert.Contains("ad: Google interstitial", Do("ad"));
		Assert.DoesNotContain("ad:", Do("ad"));
	}

	[Fact]
	public void SoundToggleMutesShowsTheIconsAndLastsAcrossLaunches()
	{
		Do("sound");
		Launch();
		// The muted state was saved in the prefs file and restored by the new launch.
		Assert.Equal((0, true, true), Sound());
		Assert.DoesNotContain("click", Do("play"));
		Do("sound");
		Assert.Equal((1, false, false), Sound());
	}

	[Fact]
	public void AnUnknownSoundStatusLeavesVolumeAndIconsAlone()
	{
		PlayerPrefs.SetString("Sound status", "loud");
		Launch();
		Do("sound");
		// With an unrecognised saved status, the toggle shows both mute icons yet leaves the
		// volume at 1.
		Assert.Equal((1, true, true), Sound());
	}

	[Fact]
	public void LeaderboardOpensWhenSignedInAndNotAfterARefusedSignIn()
	{
		Assert.Contains($"leaderboard {leaderboard_score}: no score", Do("leaderboard"));
		PlayGamesPlatform.refuseSignIn = true;
		Launch();
		// The refused sign-in prints first, and the leaderboard prints nothing before the status
		// line.
		Assert.StartsWith("Play Games: sign-in failed\ntime", Do("leaderboard"));
	}

	[Fact]
	public void AchievementsOpenWhenSignedInOrAfterSigningIn()
	{
		Assert.Contains("achievements: none", Do("achievements"));
		PlayGamesPlatform.refuseSignIn = true;
		Launch();
		Assert.StartsWith("Play Games: sign-in failed\ntime", Do("achievements"));
		// Deleting the file drops every saved value, SignedIn included, before the next attempt.
		File.Delete(prefs);
		PlayGamesPlatform.refuseSignIn = false;
		Assert.StartsWith("Play Games: signed in\nachievements: none", Do("achievements"));
		Assert.Equal("true", PlayerPrefs.GetString("SignedIn"));
	}

	[Fact]
	public void RateOpensTheStorePage() =>
		Assert.Contains("open: https://play.google.com/store/apps/details?id=com.example.ShootnHunt", Do("rate"));

	[Fact]
	public void EscapeQuits()
	{
		Do("escape");
		// Application.Quit only sets this flag; Main's read loop stops on it.
		Assert.True(Engine.quit);
	}
}
