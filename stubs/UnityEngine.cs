// Stand-in for the Unity engine (the host program, which no registry serves): only the members that
// src/ calls, plus Engine, which plays the engine's part for the start and the tests: it wakes a
// scene's behaviours, runs frames at a fixed step, fires Invokes, passes on keys and loads scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float step = 0.02f;
		public static double time, realtime;
		public static string[] scenes = new string[0];
		public static Action<string> buildScene;
		public static string activeScene, pending;
		internal static bool loading;
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<KeyCode> keys = new List<KeyCode> ();
		static List<Tuple<double, MonoBehaviour, string>> invokes = new List<Tuple<double, MonoBehaviour, string>> ();

		// Destroys the current scene's objects, lets buildScene make the named one, then wakes it.
		public static void Load (string name)
		{
			pending = null;
			foreach (GameObject go in objects.Where (o => o.transform.parent == null).ToList ())
				Object.Destroy (go);
			invokes.Clear ();
			activeScene = name;
			loading = true;
			buildScene (name);
			loading = false;
			foreach (GameObject go in objects.Where (o => o.transform.parent == null).ToList ())
				Wake (go);
		}

		public static void Frame ()
		{
			List<Behaviour> live = objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<Behaviour> ())
				.Where (b => b.enabled).ToList ();
			foreach (Behaviour b in live.Where (b => !b.started)) {
				b.started = true;
				b.Call ("Start");
			}
			foreach (Behaviour b in live)
				if (b.enabled && b.gameObject.activeInHierarchy && objects.Contains (b.gameObject))
					b.Call ("Update");
			time += Time.deltaTime;
			realtime += step;
			foreach (var due in invokes.Where (i => i.Item1 <= time + 1e-6).OrderBy (i => i.Item1).ToList ()) {
				invokes.Remove (due);
				if (objects.Contains (due.Item2.gameObject))
					due.Item2.Call (due.Item3);
			}
			keys.Clear ();
			if (pending != null)
				Load (pending);
		}

		public static void Run (float seconds)
		{
			for (float t = 0; t < seconds; t += step)
				Frame ();
		}

		public static void Press (KeyCode key)
		{
			keys.Add (key);
		}

		internal static void Invoke (MonoBehaviour b, string method, float delay)
		{
			invokes.Add (Tuple.Create (time + delay, b, method));
		}

		// Awake (once) and OnEnable for the behaviours of an object that has become active.
		internal static void Wake (GameObject go)
		{
			if (loading || !go.activeInHierarchy)
				return;
			foreach (Behaviour b in go.components.OfType<Behaviour> ().ToList ()) {
				if (!b.awake) {
					b.awake = true;
					b.Call ("Awake");
				}
				if (b.enabled)
					b.Call ("OnEnable");
			}
			foreach (Transform child in go.transform.children.ToList ())
				Wake (child.gameObject);
		}
	}

	public class Object
	{
		public string name;

		public static T FindObjectOfType<T> () where T : Component
		{
			return Engine.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components).OfType<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// The removal here takes effect at once, where Unity waits until the frame's updates end.
		/// Only a GameObject can be passed here, while Unity also destroys single components.
		/// </summary>
		public static void Destroy (Object obj)
		{
			GameObject go = (GameObject)obj;
			foreach (Behaviour b in go.components.OfType<Behaviour> ().Where (b => b.awake))
				b.Call ("OnDestroy");
			Engine.objects.Remove (go);
			foreach (Transform child in go.transform.children)
				Destroy (child.gameObject);
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		public Transform transform;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; }

		public GameObject (string name)
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			if (activeSelf == value)
				return;
			// Deactivating calls no OnDisable here, unlike Unity.
			activeSelf = value;
			if (value)
				Engine.Wake (this);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			c.gameObject = this;
			c.name = name;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		// Calls the named method on this object's behaviours, with the argument where it takes one.
		public void SendMessage (string method, object value = null)
		{
			// A method that no behaviour has is skipped silently here, where Unity's SendMessage
			// logs a no-receiver error.
			foreach (Behaviour b in components.OfType<Behaviour> ().ToList ())
				b.Call (method, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;
		public Vector3 eulerAngles;

		public Transform parent {
			get { return parentTransform; }
			set {
				// A null value throws here, since it is dereferenced, where Unity makes the
				// transform a root.
				if (parentTransform != null)
					parentTransform.children.Remove (this);
				parentTransform = value;
				value.children.Add (this);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public void Rotate (Vector3 euler)
		{
			// Angles just add with no wrap, so 200 turns of 2 degrees give 400, where Unity keeps
			// eulerAngles within 0 to 360.
			eulerAngles = eulerAngles + euler;
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awake, started;

		public bool enabled {
			get { return isEnabled; }
			set {
				// Disabling calls no OnDisable here, unlike Unity.
				bool wasEnabled = isEnabled;
				isEnabled = value;
				if (value && !wasEnabled && awake && gameObject.activeInHierarchy)
					Call ("OnEnable");
			}
		}

		internal void Call (string method, object value = null)
		{
			MethodInfo m = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke (this, m.GetParameters ().Length == 0 ? null : new[] { value });
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke (string methodName, float time)
		{
			Engine.Invoke (this, methodName, time);
		}

		public static void print (object message)
		{
			Console.WriteLine (message);
		}
	}

	public class Collider : Component
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public AudioClip lastPlayed;
		public float lastVolumeScale;
		double playingUntil = -1;

		public bool isPlaying { get { return Engine.realtime < playingUntil; } }

		public void PlayOneShot (AudioClip clip, float volumeScale)
		{
			lastPlayed = clip;
			lastVolumeScale = volumeScale;
			playingUntil = Engine.realtime + clip.length;
		}
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public void SetBool (string name, bool value)
		{
			bools [name] = value;
		}

		public bool GetBool (string name)
		{
			return bools.ContainsKey (name) && bools [name];
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get { return Engine.step * timeScale; } }
	}

	public static class Mathf
	{
		// Halves round to even, as the engine does.
		public static int RoundToInt (float f)
		{
			return (int)Math.Round (f);
		}

		public static float Round (float f)
		{
			return (float)Math.Round (f);
		}

		public static float Lerp (float a, float b, float t)
		{
			return a + (b - a) * Math.Clamp (t, 0f, 1f);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object> ();

		static T Get<T> (string key, T defaultValue)
		{
			object value;
			return prefs.TryGetValue (key, out value) && value is T ? (T)value : defaultValue;
		}

		public static int GetInt (string key, int defaultValue = 0) { return Get (key, defaultValue); }
		public static float GetFloat (string key, float defaultValue = 0f) { return Get (key, defaultValue); }
		public static string GetString (string key, string defaultValue = "") { return Get (key, defaultValue); }
		public static void SetInt (string key, int value) { prefs [key] = value; }
		public static void SetFloat (string key, float value) { prefs [key] = value; }
		public static void SetString (string key, string value) { prefs [key] = value; }
		public static void DeleteAll () { prefs.Clear (); }
	}

	public static class Application
	{
		public static string lastURL;
		public static bool quitCalled;

		public static void OpenURL (string url)
		{
			lastURL = url;
		}

		public static void Quit ()
		{
			quitCalled = true;
		}
	}

	public static class QualitySettings
	{
		static int level = 3;

		public static void SetQualityLevel (int index, bool applyExpensiveChanges)
		{
			level = index;
		}

		public static int GetQualityLevel ()
		{
			return level;
		}
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		public static bool GetKeyDown (KeyCode key)
		{
			return Engine.keys.Contains (key);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		float fill = 1f;

		public float fillAmount {
			get { return fill; }
			set { fill = Math.Clamp (value, 0f, 1f); }
		}
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public Image image { get { return GetComponent<Image> (); } }
	}

	public class Slider : Behaviour
	{
		public float value, maxValue = 1f;
	}

	public class Toggle : Behaviour
	{
		public bool isOn;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
		public int buildIndex { get { return Array.IndexOf (Engine.scenes, name); } }
	}

	public static class SceneManager
	{
		// As in the engine, the load happens at the end of the frame.
		public static void LoadScene (string sceneName)
		{
			Engine.pending = sceneName;
		}

		public static void LoadScene (int sceneBuildIndex)
		{
			LoadScene (Engine.scenes [sceneBuildIndex]);
		}

		public static Scene GetActiveScene ()
		{
			return new Scene { name = Engine.activeScene };
		}
	}
}
