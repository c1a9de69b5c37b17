// Stand-in for the Unity engine (UnityEngine and its Events, SceneManagement and UI namespaces):
// only the members that the scripts in src/ call, plus what a host (example/, tests/) needs to
// build scenes, run frames and pass on input. It draws and plays nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		public static Object Instantiate (Object original) {
			return copy ((GameObject) original, null);
		}

		static GameObject copy (GameObject original, Transform parent) {
			var c = new GameObject (original.name);
			c.activeSelf = original.activeSelf;
			c.transform.position = original.transform.position;
			c.transform.parent = parent;
			foreach (var k in original.components) {
				var n = (Component) k.MemberwiseClone ();
				n.gameObject = c;
				c.components.Add (n);
			}
			foreach (var t in original.transform.children.ToList ()) {
				copy (t.gameObject, c.transform);
			}
			return c;
		}

		public static void Destroy (Object obj) {
			var tree = ((GameObject) obj).tree ().ToList ();
			foreach (var o in tree) {
				GameObject.in_scene.Remove (o);
			}
			foreach (var b in tree.SelectMany (o => o.components.OfType<MonoBehaviour> ())) {
				b.call ("OnDestroy");
			}
		}
	}

	/// <summary>
	/// A new GameObject is in the scene (in_scene) until it is destroyed or registered as a prefab.
	/// </summary>
	public class GameObject : Object {
		public static List<GameObject> in_scene = new List<GameObject> ();
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		public bool activeSelf { get; internal set; } = true;

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			in_scene.Add (this);
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new () {
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public static GameObject Find (string name) {
			return in_scene.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}

		public void SendMessage (string methodName, object value = null) {
			foreach (var b in components.OfType<MonoBehaviour> ().ToList ()) {
				b.call (methodName, value);
			}
		}

		internal IEnumerable<GameObject> tree () {
			return transform.children.SelectMany (t => t.gameObject.tree ()).Prepend (this);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal bool live => gameObject.activeInHierarchy && GameObject.in_scene.Contains (gameObject);

		/// <summary>
		/// Calls the named method, public or not, as the engine calls Start, Update and messages.
		/// </summary>
		internal void call (string method, object value = null) {
			var m = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke (this, BindingFlags.DoNotWrapExceptions, null, value == null ? null : new[] { value }, null);
		}
	}

	public class Transform : Component {
		public Vector3 position;
		internal List<Transform> children = new List<Transform> ();
		Transform parent_transform;

		public Transform parent {
			get => parent_transform;
			set {
				parent_transform?.children.Remove (this);
				parent_transform = value;
				value?.children.Add (this);
			}
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString () => FormattableString.Invariant ($"({x}, {y}, {z})");
	}

	public struct Vector4 {
		public float x, y, z, w;

		public Vector4 (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
	}

	public class Camera : Behaviour {
		public static Camera main = new Camera ();

		public Vector3 ScreenToWorldPoint (Vector3 position) => position;
	}

	public enum KeyCode { Escape }

	/// <summary>
	/// Pointer and key state, set by the host; a pressed key is down for one frame.
	/// </summary>
	public static class Input {
		public static Vector3 mousePosition;
		static HashSet<KeyCode> down = new HashSet<KeyCode> ();

		public static bool GetKeyDown (KeyCode key) => down.Contains (key);
		public static void press (KeyCode key) => down.Add (key);
		internal static void release () => down.Clear ();
	}

	/// <summary>
	/// One frame: Start for each behaviour on an active object that has not started, then Update on
	/// each, then the clock moves on by a sixtieth of a second and pressed keys are released.
	/// </summary>
	public static class Time {
		public static float time;
		static long frames;

		public static void frame () {
			foreach (var b in behaviours ()) {
				if (!b.started && b.live) {
					b.started = true;
					b.call ("Start");
				}
			}
			foreach (var b in behaviours ()) {
				if (b.started && b.live) {
					b.call ("Update");
				}
			}
			time = ++frames / 60f;
			Input.release ();
		}

		public static void run_for (float seconds) {
			for (int i = 0; i < seconds * 60; i++) {
				frame ();
			}
		}

		static List<MonoBehaviour> behaviours () {
			return GameObject.in_scene.SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key) => ints.GetValueOrDefault (key);
		public static void SetInt (string key, int value) => ints[key] = value;
		public static void DeleteAll () => ints.Clear ();
	}

	public static class Resources {
		static Dictionary<string, GameObject> assets = new Dictionary<string, GameObject> ();

		/// <summary>
		/// Makes the object an asset under the path, out of the scene.
		/// </summary>
		public static void register (string path, GameObject prefab) {
			foreach (var o in prefab.tree ()) {
				GameObject.in_scene.Remove (o);
			}
			assets[path] = prefab;
		}

		public static Object Load (string path) => assets.GetValueOrDefault (path);

		public static Object[] FindObjectsOfTypeAll (Type type) {
			var found = GameObject.in_scene.SelectMany (o => o.components).Where (type.IsInstanceOfType).ToArray ();
			var typed = Array.CreateInstance (type, found.Length);
			found.CopyTo (typed, 0);
			return (Object[]) typed;
		}

		public static void UnloadUnusedAssets () {}
	}

	public class AudioSource : Behaviour {
		public bool mute;
	}

	public class AudioListener : Behaviour {}

	/// <summary>
	/// Keeps the name of the state it was last told to play.
	/// </summary>
	public class Animator : Behaviour {
		public string state;

		public void Play (string stateName) => state = stateName;
		public void CrossFade (string stateName, float transitionDuration) => state = stateName;
	}

	public class TextMesh : Component {
		public string text;
	}

	public enum SystemLanguage { Belarusian, Chinese, English, Russian, Ukrainian, Unknown }

	public static class Application {
		public static bool quit_asked;
		public static SystemLanguage systemLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch {
			"ru" => SystemLanguage.Russian,
			"uk" => SystemLanguage.Ukrainian,
			"be" => SystemLanguage.Belarusian,
			"zh" => SystemLanguage.Chinese,
			"en" => SystemLanguage.English,
			_ => SystemLanguage.Unknown,
		};

		public static void Quit () {
			quit_asked = true;
			Debug.Log ("quit");
		}

		public static void OpenURL (string url) => Debug.Log ("open URL " + url);
	}

	public static class Screen {
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	/// <summary>
	/// Prints each line and keeps it in lines, where the host reads the reports.
	/// </summary>
	public static class Debug {
		public static List<string> lines = new List<string> ();

		public static void Log (object message) {
			lines.Add (message + "");
			Console.WriteLine (message);
		}

		public static void LogWarning (object message) => Log ("warning: " + message);
		public static void LogError (object message) => Log ("error: " + message);
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	public class UnityEvent {
		UnityAction calls;

		public void AddListener (UnityAction call) => calls += call;
		public void Invoke () => calls?.Invoke ();
	}

	public class UnityEvent<T0> {
		UnityAction<T0> calls;

		public void AddListener (UnityAction<T0> call) => calls += call;
		public void Invoke (T0 arg0) => calls?.Invoke (arg0);
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>
		/// What builds each scene, set by the host.
		/// </summary>
		public static Action[] builders;

		public static void LoadScene (int sceneBuildIndex) {
			foreach (var o in GameObject.in_scene.Where (o => o.transform.parent == null).ToList ()) {
				Object.Destroy (o);
			}
			Debug.Log ("scene " + sceneBuildIndex + " loaded");
			builders[sceneBuildIndex] ();
		}
	}
}

namespace UnityEngine.UI {
	public class Button : MonoBehaviour {
		public Events.UnityEvent onClick = new Events.UnityEvent ();
	}
}
