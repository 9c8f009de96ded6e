// Stand-in for the Unity engine (UnityEngine), which no registry serves: the members that the
// game's scripts call, and the player loop that the console host in example/ drives. Nothing is
// drawn, simulated or heard, and PlayerPrefs are kept in memory for the run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		public static implicit operator bool (Object o) {
			return o != null;
		}

		/// <summary>
		/// The first component of the type on an active object.
		/// </summary>
		public static Object FindObjectOfType (Type type) {
			return PlayerLoop.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components).FirstOrDefault (type.IsInstanceOfType);
		}

		public static T FindObjectOfType<T> () where T : Object {
			return (T) FindObjectOfType (typeof (T));
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		public readonly Transform transform;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			PlayerLoop.objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new () {
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public static GameObject Find (string name) {
			return PlayerLoop.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}

		public void SendMessage (string methodName, object value) {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToList ()) {
				PlayerLoop.Call (behaviour, methodName, value);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		/// <summary>
		/// Calls the method after the given seconds of scaled time.
		/// </summary>
		public void Invoke (string methodName, float time) {
			PlayerLoop.invokes.Add ((this, methodName, Time.elapsed + time));
		}

		public static void print (object message) {
			Console.WriteLine (message);
		}
	}

	/// <summary>
	/// Position and rotation are kept in world space; moving a parent does not move its children.
	/// </summary>
	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) {
			return children[index];
		}

		/// <summary>
		/// Turns about its own axes.
		/// </summary>
		public void Rotate (Vector3 eulers) {
			rotation = rotation * Quaternion.Euler (eulers);
		}

		public void Rotate (float xAngle, float yAngle, float zAngle) {
			Rotate (new Vector3 (xAngle, yAngle, zAngle));
		}
	}

	public class RectTransform : Transform {
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }

		public static Vector3 operator * (Vector3 v, float d) {
			return new Vector3 (v.x * d, v.y * d, v.z * d);
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			t = Math.Clamp (t, 0f, 1f);
			return new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public override string ToString () {
			return $"({x:0.##}, {y:0.##}, {z:0.##})";
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		/// <summary>
		/// Degrees about z, then x, then y.
		/// </summary>
		public static Quaternion Euler (float x, float y, float z) {
			return AngleAxis (y, 0, 1, 0) * AngleAxis (x, 1, 0, 0) * AngleAxis (z, 0, 0, 1);
		}

		public static Quaternion Euler (Vector3 euler) {
			return Euler (euler.x, euler.y, euler.z);
		}

		static Quaternion AngleAxis (float degrees, float x, float y, float z) {
			float sin = (float) Math.Sin (degrees * Math.PI / 360);
			return new Quaternion (x * sin, y * sin, z * sin, (float) Math.Cos (degrees * Math.PI / 360));
		}

		public Vector3 eulerAngles {
			get {
				double ex = Math.Asin (Math.Clamp (2 * (w * x - y * z), -1, 1));
				double ey = Math.Atan2 (2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
				double ez = Math.Atan2 (2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
				Func<double, float> degrees = r => (float) ((r * 180 / Math.PI + 360) % 360);
				return new Vector3 (degrees (ex), degrees (ey), degrees (ez));
			}
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			t = Math.Clamp (t, 0f, 1f);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			float sign = dot < 0 ? -1 : 1;
			double angle = Math.Acos (Math.Min (dot * sign, 1));
			double sin = Math.Sin (angle);
			float wa = sin < 1e-6 ? 1 - t : (float) (Math.Sin ((1 - t) * angle) / sin);
			float wb = sign * (sin < 1e-6 ? t : (float) (Math.Sin (t * angle) / sin));
			return new Quaternion (a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Time {
		public static float timeScale = 1f;
		internal static float unscaledDeltaTime;
		internal static double elapsed;

		public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
	}

	public static class PlayerPrefs {
		public static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0) {
			return values.TryGetValue (key, out int value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value) {
			values[key] = value;
		}

		public static void Save () {
		}

		public static void DeleteAll () {
			values.Clear ();
		}
	}

	public static class Application {
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// Set by Quit; the host ends when it sees it.
		/// </summary>
		public static bool quitRequested;

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void LoadLevel (string name) {
			int index = PlayerLoop.scenes.FindIndex (scene => scene.name == name);
			if (index < 0) {
				Debug.LogError ("Scene '" + name + "' is not in the build");
			} else {
				LoadLevel (index);
			}
		}

		public static void LoadLevel (int index) {
			PlayerLoop.pendingLoad = index;
		}

		public static void OpenURL (string url) {
			Console.WriteLine ("OpenURL " + url);
		}

		public static void Quit () {
			Console.WriteLine ("Quit");
			quitRequested = true;
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}

		public static void LogError (object message) {
			Console.WriteLine ("Error: " + message);
		}
	}

	public enum KeyCode { Escape }

	public static class Input {
		/// <summary>
		/// Keys held in the next frame, set by the host.
		/// </summary>
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode> ();

		public static bool GetKey (KeyCode key) {
			return held.Contains (key);
		}
	}

	public class Animator : Behaviour {
		public void SetTrigger (string name) {
		}
	}

	public class AudioSource : Behaviour {
		public void Play () {
		}
	}

	public class ParticleSystem : Component {
		public Color startColor;
	}

	public class Rigidbody : Component {
		public bool isKinematic;
	}

	public class Collider : Component {
	}

	/// <summary>
	/// The stand-in's own player loop, which Unity keeps inside the engine: the host adds each scene's
	/// builder in build order, then runs frames.
	/// </summary>
	public static class PlayerLoop {
		internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)> ();
		public static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)> ();
		internal static int pendingLoad = -1;

		public static void AddScene (string name, Action build) {
			scenes.Add ((name, build));
		}

		/// <summary>
		/// Awake and Start where due, Update, the Invokes that are due, then a pending load.
		/// </summary>
		public static void Frame (float seconds) {
			Time.unscaledDeltaTime = seconds;
			Time.elapsed += Time.deltaTime;
			Begin ();
			foreach (MonoBehaviour behaviour in Behaviours ().Where (b => b.enabled)) {
				Call (behaviour, "Update");
			}
			foreach (var due in invokes.Where (i => i.due <= Time.elapsed).OrderBy (i => i.due).ToList ()) {
				invokes.Remove (due);
				Call (due.target, due.method);
			}
			Input.held.Clear ();
			if (pendingLoad >= 0) {
				Load ();
			}
		}

		static List<MonoBehaviour> Behaviours () {
			return objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
		}

		static void Begin () {
			foreach (MonoBehaviour behaviour in Behaviours ().Where (b => !b.awoken)) {
				behaviour.awoken = true;
				Call (behaviour, "Awake");
			}
			foreach (MonoBehaviour behaviour in Behaviours ().Where (b => !b.started && b.enabled)) {
				behaviour.started = true;
				Call (behaviour, "Start");
			}
		}

		/// <summary>
		/// The old scene's scripts get OnDestroy, then its objects and pending Invokes go; the new
		/// scene is built, awoken and started before any input reaches it.
		/// </summary>
		static void Load () {
			foreach (MonoBehaviour behaviour in objects.SelectMany (o => o.components.OfType<MonoBehaviour> ()).Where (b => b.awoken).ToList ()) {
				Call (behaviour, "OnDestroy");
			}
			Application.loadedLevel = pendingLoad;
			Application.loadedLevelName = scenes[pendingLoad].name;
			pendingLoad = -1;
			objects.Clear ();
			invokes.Clear ();
			scenes[Application.loadedLevel].build ();
			Begin ();
		}

		/// <summary>
		/// Calls a message by name, private or public; a script's exception is logged and the loop
		/// goes on.
		/// </summary>
		public static void Call (MonoBehaviour target, string method, params object[] args) {
			try {
				target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (target, args);
			} catch (TargetInvocationException e) {
				Console.WriteLine (e.InnerException.GetType ().Name + ": " + e.InnerException.Message + " in " + target.GetType ().Name + "." + method);
			}
		}
	}
}

namespace UnityEngine.Analytics {
}
