// The start: does the host's part, building in code the scene that Unity would load, running the
// stand-in engine's loop and turning typed commands into taps, tilts and button presses.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
	/// <summary>
	/// Set by Build and read afterwards by Show, Command and the tests; a second Build replaces
	/// them with the new scene's components.
	/// </summary>
	public static HUDmanager hud;
	public static LevelManager levelManager;
	public static ShootManager shootManager;
	public static AudioManager audioManager;
	public static SocialManager socialManager;
	public static InterstAdManager interstAdManager;

	/// <summary>
	/// Printed, with no frame run, for an unknown word, a wrong count of numbers, or any word after
	/// the first that is not a number.
	/// </summary>
	const string usage = "commands: play, replay, sound, leaderboard, achievements, rate, ad, tap, tilt X Y Z, escape, wait S";

	// Builds the scene and runs its first frame, which sends the Start messages.
	public static void Build()
	{
		// Clears every object, invoke and coroutine of an earlier scene and resets time, quit,
		// volume and tilt, so Build can run again as a fresh launch.
		Engine.Load();
		// Camera.main finds this by its tag; without a live main camera no renderer is ever
		// counted visible, so OnBecameInvisible is never sent.
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();

		var hudObject = new GameObject("HUD");
		hudObject.AddComponent<AudioSource>();
		hud = hudObject.AddComponent<HUDmanager>();
		hud.maxTime = 15;
		hud.timeOutClip = new AudioClip("time out");
		hud.clickSound = new AudioClip("click");
		hud.timeText = UI<Text>("Time");
		hud.hitsText = UI<Text>("Hits");
		hud.hitsText.text = "0";
		hud.scoreText = UI<Text>("Score");
		hud.highScoreText = UI<Text>("High Score");
		// Each panel is an object carrying an Animator; Show reads that Animator's last played
		// state to decide whether the round is over.
		hud.mainMenuPanel = UI<Animator>("Main Menu").gameObject;
		hud.gameOverPanel = UI<Animator>("Game Over Panel").gameObject;
		hud.gameStartAnim = UI<Animator>("Game Start");

		levelManager = new GameObject("Level Manager").AddComponent<LevelManager>();
		levelManager.targetsParent = new GameObject("Targets").transform;
		levelManager.duckPrefab = new[] { Prefab("Duck", 1, true) };
		levelManager.targetPrefab = new[] { Prefab("Target", 1, true) };
		// Three points per kind, each with its own sorting order; the duck heights 4, 2.5 and 1
		// lie above the target heights -0.5, -2 and -3.5.
		levelManager.duckSpawnPoints = new[] { SpawnPoint("Ducks", 1, 4), SpawnPoint("Ducks", 3, 2.5f), SpawnPoint("Ducks", 5, 1) };
		levelManager.targetSpawnPoints = new[] { SpawnPoint("Targets", 1, -0.5f), SpawnPoint("Targets", 3, -2), SpawnPoint("Targets", 5, -3.5f) };

		var crosshair = new GameObject("Crosshair");
		crosshair.AddComponent<Rigidbody2D>();
		crosshair.AddComponent<AudioSource>();
		crosshair.AddComponent<SpriteRenderer>();
		shootManager = crosshair.AddComponent<ShootManager>();
		shootManager.speed = 10;
		shootManager.yMin = -4;
		shootManager.yMax = 4;
		// 256 is 1 << 8, so the ray meets only colliders on layer 8, the layer Prefab gives ducks
		// and targets; an object left on layer 0 gives 256 & 1 = 0 and is skipped.
		shootManager.layerMask = 256;
		shootManager.impactPrefab = Prefab("Impact", 0.3f, false);
		shootManager.plus10Prefab = Prefab("+10", 0.5f, false);
		shootManager.gunShotClip = new AudioClip("gunshot");
		shootManager.hud = hud;
		hud.shootManager = shootManager;
		hud.levelManager = levelManager;

		audioManager = new GameObject("Audio Manager").AddComponent<AudioManager>();
		audioManager.mainMenuSoundBan = UI<Image>("Main Menu Sound Off");
		audioManager.gameOverMenuSoundBan = UI<Image>("Game Over Sound Off");
		socialManager = new GameObject("Social Manager").AddComponent<SocialManager>();
		new GameObject("Ads Manager").AddComponent<AdsManager>();
		hud.interstAdManager = interstAdManager = new GameObject("Interstitial Ad Manager").AddComponent<InterstAdManager>();
		// AddComponent already sent Awake to each live component before its fields above were set;
		// Start waits for this frame, when all the wiring is done.
		Engine.Frame();
	}

	/// <summary>
	/// Each call makes a new object of that name holding one fresh component, used here for UI
	/// parts, spawn points and target backs alike.
	/// </summary>
	static T UI<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

	// A duck or target flies at z = 1, in front of the crosshair's ray, on layer 8 of its mask; child 0 is drawn beneath it.
	static GameObject Prefab(string name, float size, bool target)
	{
		// Marked before any AddComponent, so its components get no Awake and the loop never
		// updates it; only the clones that Instantiate makes take part.
		var prefab = new GameObject(name) { isPrefab = true };
		prefab.AddComponent<SpriteRenderer>().size = new Vector2(size, size);
		if (target)
		{
			prefab.tag = "Target";
			prefab.layer = 8;
			prefab.AddComponent<MoveTarget>();
			prefab.AddComponent<Collider>();
			// The back is made at the origin, where the prefab also sits, so its local offset is
			// zero and each clone's copy stays on the clone wherever Instantiate places it.
			UI<SpriteRenderer>(name + " Back").transform.SetParent(prefab.transform);
		}
		return prefab;
	}

	// Just off the left edge of the view.
	static Transform SpawnPoint(string sortingLayer, int sortingOrder, float height)
	{
		var point = UI<SpriteRenderer>(sortingLayer + " Spawn");
		point.sortingLayerName = sortingLayer;
		point.sortingOrder = sortingOrder;
		// The camera's half-width is 5 × 1920 / 1080 ≈ 8.89; adding half of a 1-unit sprite gives
		// 9.39, so x = -10 lies 0.61 outside the view.
		point.transform.position = new Vector3(-10, height, 1);
		return point.transform;
	}

	// What the screen shows.
	public static string Show()
	{
		var time = hud.timeText;
		// Reported as yellow only when the colour equals Color.yellow exactly; any other colour
		// prints as white.
		string line = $"time {time.text} ({(time.color.Equals(Color.yellow) ? "yellow" : "white")}) | hits {hud.hitsText.text} | crosshair {shootManager.transform.position}";
		for (int i = 0; i < levelManager.targetsParent.childCount; i++)
			line += $" | {levelManager.targetsParent.GetChild(i).name} {levelManager.targetsParent.GetChild(i).position}";
		// Score and high score are added only while the game-over panel's Animator last played its
		// slide-in.
		if (hud.gameOverPanel.GetComponent<Animator>().state == "GameOverPanel SlideIn")
			line += $" | {hud.scoreText.text} | {hud.highScoreText.text}";
		return line;
	}

	public static void Command(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Each word after the first must parse as an invariant-culture float, and one that does
		// not becomes NaN. For example, "tilt 0.3 0 -0.95" gives the key "tilt 3", "tilt 1 2"
		// gives "tilt 2" and falls to usage, and "play now" holds a NaN, so the key is empty.
		var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
		switch (numbers.Any(float.IsNaN) ? "" : words.FirstOrDefault() + " " + numbers.Length)
		{
			case "play 0": hud.PlayClickSound(); hud.SlideOutMenu(); break;
			case "replay 0": hud.PlayClickSound(); hud.Reload(); break;
			case "sound 0": audioManager.ToggleAudio(); break;
			case "leaderboard 0": socialManager.ShowLeaderboard(); break;
			case "achievements 0": socialManager.ShowAchievements(); break;
			case "rate 0": hud.RateGame(); break;
			case "ad 0": interstAdManager.ShowInterstitialAd(); break;
			// Engine.Frame clears the button and the key at the end of each frame, so this press
			// lasts exactly the one frame run below.
			case "tap 0": Input.mouseButtonDown = 0; break;
			case "escape 0": Input.keyDown = "escape"; break;
			// Unlike a tap, the tilt stays until the next tilt command or a new Build.
			case "tilt 3": Input.acceleration = new Vector3(numbers[0], numbers[1], numbers[2]); break;
			// Runs its own 0.02 s frames and skips the extra frame below; "wait 1" from time 0
			// stops once time reaches 1.00, past the 0.99 limit, after 50 frames.
			case "wait 1": Engine.Run(numbers[0]); Console.WriteLine(Show()); return;
			default: Console.WriteLine(usage); return;
		}
		Engine.Frame();
		Console.WriteLine(Show());
	}

	static void Main()
	{
		Build();
		Console.WriteLine(Show());
		// Reads commands until input ends or Application.Quit sets Engine.quit.
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Command(line);
	}
}
