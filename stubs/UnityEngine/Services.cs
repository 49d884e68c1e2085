// Stand-in for the Unity engine's device, screen, physics, sound and storage services: not Unity, only what this game and its start call.
// What the player would see or hear is printed as one line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime = 0.02f;
	}

	// The host sets what the device reports; a key or button stays down for one frame.
	public static class Input
	{
		public static Vector3 acceleration = new Vector3(0, 0, -1);
		public static string keyDown;
		public static int mouseButtonDown = -1;
		public static bool GetKeyDown(string name) => keyDown == name;
		public static bool GetMouseButtonDown(int button) => mouseButtonDown == button;
	}

	public static class Screen
	{
		public static int width = 1920, height = 1080;
	}

	public struct Bounds
	{
		public Vector3 center, extents;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

		float halfWidth => orthographicSize * Screen.width / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + new Vector3(
			(position.x / Screen.width - 0.5f) * 2 * halfWidth, (position.y / Screen.height - 0.5f) * 2 * orthographicSize, position.z);

		internal bool Sees(Bounds b) =>
			Math.Abs(b.center.x - transform.position.x) < halfWidth + b.extents.x && Math.Abs(b.center.y - transform.position.y) < orthographicSize + b.extents.y;
	}

	public class Renderer : Component
	{
		public Vector2 size = new Vector2(1, 1);
		internal bool visible;
		public Bounds bounds => new Bounds { center = transform.position, extents = new Vector3(size.x / 2, size.y / 2, 0) };
	}

	public class SpriteRenderer : Renderer
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	// A box of the given size around the object's position.
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public struct RaycastHit
	{
		public Transform transform;
		public Vector3 point;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public static class Physics
	{
		// The nearest enabled box on the mask's layers that the ray enters within maxDistance; one it starts inside is missed.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			foreach (var c in Engine.Live<Collider>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0))
			{
				float enter = float.NegativeInfinity, exit = maxDistance;
				for (int i = 0; i < 3; i++)
				{
					float near = (c.transform.position[i] - c.size[i] / 2 - origin[i]) / direction[i];
					float far = (c.transform.position[i] + c.size[i] / 2 - origin[i]) / direction[i];
					enter = Math.Max(enter, Math.Min(near, far));
					exit = Math.Min(exit, Math.Max(near, far));
				}
				if (enter >= 0 && enter <= exit)
				{
					maxDistance = enter;
					hitInfo = new RaycastHit { transform = c.transform, point = origin + direction * enter };
				}
			}
			return hitInfo.transform != null;
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public Vector2 position
		{
			get => transform.position;
			set => transform.position = new Vector3(value.x, value.y, transform.position.z);
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			if (AudioListener.volume > 0) Console.WriteLine("sound: " + clip.name);
		}
	}

	public class Animator : Behaviour
	{
		public string state;

		public void Play(string stateName)
		{
			state = stateName;
			Console.WriteLine("animation: " + stateName);
		}
	}

	public static class Application
	{
		public static void OpenURL(string url) => Console.WriteLine("open: " + url);
		public static void Quit() => Engine.quit = true;
	}

	public static class Debug
	{
		// Rays are drawn in the editor's scene view only, which the player never sees.
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	// Kept as tab-separated lines in a file, so values last across launches.
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";

		static Dictionary<string, string> Load() => File.Exists(path)
			? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static string GetString(string key, string defaultValue = "") => Load().TryGetValue(key, out var v) ? v : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key), out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => SetString(key, value.ToString());

		public static void SetString(string key, string value)
		{
			var prefs = Load();
			prefs[key] = value;
			File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + p.Value));
		}
	}

	// Goes to the active platform, which a games service's Activate sets.
	public static class Social
	{
		public static ISocialPlatform Active;
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour { }
}
