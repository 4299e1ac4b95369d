// Stand-in for the Unity engine, which is not here: only the members that the scripts call, and
// PlayerLoop, the engine's frame loop, which the start drives. Not the engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

		public static void DestroyImmediate(GameObject target)
		{
			foreach (var child in target.transform.children.ToList())
				DestroyImmediate(child.gameObject);
			target.destroyed = true;
			target.components.ForEach(c => c.destroyed = true);
			target.transform.parent = null;
			GameObject.all.Remove(target);
		}

		public static Object FindObjectOfType(Type type) => GameObject.Live.SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;
		internal List<IEnumerator> routines = new List<IEnumerator>();

		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				routines.Add(routine);
		}

		internal void Send(string message)
		{
			if (!destroyed)
				GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool active = true, kept;
		public string tag;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => active = value;

		/// <summary>
		/// Unlike Unity, which runs Awake as soon as a component is added to an active object, this
		/// stub calls Awake and Start only on the next PlayerLoop.Frame.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this, name = name };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		internal static IEnumerable<GameObject> Live => all.Where(g => g.activeInHierarchy);
		public static GameObject Find(string name) => Live.FirstOrDefault(g => g.name == name);
		/// <summary>
		/// Any tag string works in this stub, while Unity throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Live.FirstOrDefault(g => g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Live.Where(g => g.tag == tag).ToArray();
	}

	public class Transform : Component
	{
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent
		{
			get => _parent;
			set
			{
				_parent?.children.Remove(this);
				_parent = value;
				value?.children.Add(this);
			}
		}

		/// <summary>
		/// Position here is only the sum of parent offsets. Unity also applies each parent's
		/// rotation and scale.
		/// </summary>
		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
		public T GetComponentInChildren<T>() where T : class => GetComponent<T>() ?? children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity => new Quaternion { w = 1 };
	}

	public class WaitForSeconds
	{
		internal float until;
		public WaitForSeconds(float seconds) => until = Time.time + seconds;
	}

	// Stand-in only: the frame loop that the engine runs.
	public static class PlayerLoop
	{
		// Awake, then Start, once each, then FixedUpdate, Update, then the coroutines whose wait is over.
		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			var live = GameObject.Live.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach (var m in live.Where(m => !m.awoken))
			{
				m.awoken = true;
				m.Send("Awake");
			}
			foreach (var m in live.Where(m => !m.started))
			{
				m.started = true;
				m.Send("Start");
			}
			live.ForEach(m => m.Send("FixedUpdate"));
			live.ForEach(m => m.Send("Update"));
			foreach (var m in live.Where(m => !m.destroyed))
				foreach (var routine in m.routines.ToList())
					if (!(routine.Current is WaitForSeconds wait && Time.time + 0.001f < wait.until) && !routine.MoveNext())
						m.routines.Remove(routine);
		}

		// Destroys every root object, but those kept across scenes when keep is set.
		public static void Clear(bool keep = false)
		{
			foreach (var root in GameObject.all.Where(g => g.transform.parent == null && !(keep && g.kept)).ToList())
				Object.DestroyImmediate(root);
		}
	}

	// Kept in a text file in the working directory, so progress lasts between runs.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var value) ? value : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Input
	{
		// The device tilt: the start sets it.
		public static Vector3 acceleration;
	}

	public static class Application
	{
		/// <summary>
		/// This stub prints the address instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("Open " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public void Play() => Console.WriteLine("Play " + clip.name + (loop ? ", looping" : ""));
		public void Stop() => Console.WriteLine("Stop " + clip.name);
		public void PlayOneShot(AudioClip sound) => Console.WriteLine("Play " + sound.name);
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Toggle : Component
	{
		public bool isOn;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The start hands in the code that builds scene N.
		public static Action<int> builder;

		/// <summary>
		/// This stub clears and builds the scene at once, whereas Unity finishes a LoadScene only
		/// in the next frame.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex)
		{
			PlayerLoop.Clear(true);
			builder(sceneBuildIndex);
		}
	}
}
