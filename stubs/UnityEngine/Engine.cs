// Stand-in for the Unity engine's scene and player loop: not Unity, only what this game and its start call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The host's loop: the start builds a scene, then runs frames of game time.
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static bool quit;
		internal static List<Invoke> invokes = new List<Invoke>(), coroutines = new List<Invoke>();
		internal static List<GameObject> destroyed = new List<GameObject>();
		static HashSet<Component> started = new HashSet<Component>();
		static int frame;

		internal class Invoke { public MonoBehaviour target; public string name; public IEnumerator routine; public float next, rate; }

		public static void Load()
		{
			objects.Clear(); invokes.Clear(); coroutines.Clear(); started.Clear(); destroyed.Clear();
			frame = 0; Time.time = 0; quit = false;
			AudioListener.volume = 1;
			Input.acceleration = new Vector3(0, 0, -1);
		}

		public static void Run(float seconds)
		{
			for (float end = Time.time + seconds - Time.deltaTime / 2; Time.time < end && !quit;) Frame();
		}

		public static void Frame()
		{
			Time.time = ++frame * Time.deltaTime;
			foreach (var b in Live<MonoBehaviour>()) if (started.Add(b)) Send(b, "Start");
			foreach (var b in Live<MonoBehaviour>()) Send(b, "FixedUpdate");
			foreach (var r in Live<Rigidbody2D>()) r.position += r.velocity * Time.deltaTime;
			foreach (var b in Live<MonoBehaviour>()) Send(b, "Update");
			foreach (var i in invokes.ToList())
				if (i.next <= Time.time + 0.001f && invokes.Contains(i)) { i.next += i.rate; Send(i.target, i.name); }
			foreach (var c in coroutines.ToList()) if (c.next <= Time.time + 0.001f) Step(c);
			var camera = Camera.main;
			foreach (var r in Live<Renderer>())
			{
				bool visible = camera != null && camera.Sees(r.bounds);
				if (r.visible && !visible) foreach (var b in r.GetComponents<MonoBehaviour>()) Send(b, "OnBecameInvisible");
				r.visible = visible;
			}
			foreach (var go in destroyed.ToList()) Remove(go);
			destroyed.Clear();
			Input.keyDown = null; Input.mouseButtonDown = -1;
		}

		public static IEnumerable<T> Live<T>() =>
			objects.Where(o => o.Live).SelectMany(o => o.components.OfType<T>()).ToList();

		internal static object Send(Component target, string message) =>
			target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);

		internal static void Step(Invoke c)
		{
			if (!c.routine.MoveNext()) coroutines.Remove(c);
			else c.next = Time.time + ((c.routine.Current as WaitForSeconds)?.seconds ?? 0);
		}

		static void Remove(GameObject go)
		{
			foreach (var child in go.transform.children.ToList()) Remove(child.gameObject);
			foreach (var b in go.components.OfType<MonoBehaviour>()) Send(b, "OnDestroy");
			invokes.RemoveAll(i => i.target.gameObject == go);
			coroutines.RemoveAll(i => i.target.gameObject == go);
			go.transform.parent?.children.Remove(go.transform);
			objects.Remove(go);
		}
	}

	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// The rotation is ignored and the clone gets no Awake, whereas Unity applies the rotation
		/// and calls Awake on an active clone during Instantiate.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var clone = original.Clone(null);
			clone.name = original.name + "(Clone)";
			clone.transform.position = position;
			return clone;
		}

		public static void Destroy(GameObject obj) => Engine.destroyed.Add(obj);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		public bool activeSelf = true;
		// A prefab stays out of the loop; Instantiate puts its clones in.
		public bool isPrefab;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		internal bool Live => activeSelf && (transform.parent == null ? !isPrefab : transform.parent.gameObject.Live);

		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			if (Live) Engine.Send(c, "Awake");
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		internal GameObject Clone(Transform parent)
		{
			var clone = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
			clone.transform.parent = parent;
			clone.transform.position = transform.position;
			foreach (var c in components) clone.components.Add(c.Copy(clone));
			foreach (var child in transform.children) child.gameObject.Clone(clone.transform);
			return clone;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public bool CompareTag(string tag) => gameObject.tag == tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();

		/// <summary>
		/// Inactive children are searched too here; by default, Unity's version returns only
		/// components on active objects.
		/// </summary>
		public T GetComponentInChildren<T>() =>
			GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

		internal Component Copy(GameObject to)
		{
			var c = (Component)MemberwiseClone();
			c.gameObject = to;
			return c;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Nothing in the loop reads this, so a disabled behaviour still gets Update and the other
		/// messages, unlike Unity, which stops calling Update on it.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.invokes.Add(new Engine.Invoke { target = this, name = methodName, next = Time.time + time, rate = repeatRate });

		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.target == this && i.name == methodName);

		public void StartCoroutine(string methodName)
		{
			var c = new Engine.Invoke { target = this, routine = (IEnumerator)Engine.Send(this, methodName) };
			Engine.coroutines.Add(c);
			Engine.Step(c);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 localPosition;

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public Transform parent
		{
			get => parentTransform;
			set
			{
				var world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public int childCount => children.Count;
		public void SetParent(Transform p) => parent = p;
		public Transform GetChild(int index) => children[index];
		public void Translate(Vector3 translation) => position += translation;
	}

	public class HideInInspector : System.Attribute { }
}
