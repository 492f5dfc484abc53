// Stand-in for the Unity engine (UnityEngine): only what this game's scripts call. The scene is a
// static list of GameObjects, and Host does the engine's part: it runs the scene a frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		private string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>
		/// Clones a GameObject with its children and components; fields that point inside the
		/// cloned hierarchy are pointed at the clone's own parts.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object> ();
			// Only a GameObject can be cloned here, as the cast throws for anything else; Unity's
			// Instantiate also takes a component and returns its copy on the cloned object.
			GameObject copy = ((GameObject)original).Clone (map);
			foreach (Component c in map.Values.OfType<MonoBehaviour> ()) {
				for (Type t = c.GetType (); t != null; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.GetValue (c) is Object o && map.TryGetValue (o, out Object mapped))
							f.SetValue (c, mapped);
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy (Object obj, float t = 0f)
		{
			Host.doomed.Add ((obj, Time.time + t));
		}

		private static bool Dead (Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static bool operator == (Object a, Object b)
		{
			return Dead (a) ? Dead (b) : (object)a == (object)b;
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool (Object o)
		{
			return !Dead (o);
		}

		public override string ToString ()
		{
			// Gives the bare name; Unity's ToString appends the type in parentheses.
			return name;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal bool active = true;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = Attach (new Transform ());
			Host.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		internal bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
			// scripts.
			active = value;
		}

		internal T Attach<T> (T component) where T : Component
		{
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T AddComponent<T> () where T : Component, new()
		{
			// The new script's Awake waits for the next Host.Frame here; Unity calls Awake inside
			// AddComponent when the object is active.
			return Attach (new T ());
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public Component GetComponent (string type)
		{
			return components.FirstOrDefault (c => c.GetType ().Name == type);
		}

		public T[] GetComponentsInChildren<T> ()
		{
			var found = new List<T> (components.OfType<T> ());
			foreach (Transform child in transform.children) {
				if (child.gameObject.active)
					found.AddRange (child.gameObject.GetComponentsInChildren<T> ());
			}
			return found.ToArray ();
		}

		public void SendMessage (string methodName, object value = null)
		{
			// A method that no script declares is skipped silently here; Unity's SendMessage by
			// default logs an error that the message has no receiver.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToArray ())
				b.Call (methodName, value);
		}

		public static GameObject Find (string name)
		{
			return Host.Live ().FirstOrDefault (g => g.name == name);
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return Host.Live ().FirstOrDefault (g => g.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Host.Live ().Where (g => g.tag == tag).ToArray ();
		}

		internal GameObject Clone (Dictionary<Object, Object> map)
		{
			// The clone keeps the original's name, unlike Unity, which appends "(Clone)", so Find
			// by name returns whichever of the two comes first in the scene list.
			var copy = new GameObject (name) { tag = tag, active = active };
			map [this] = copy;
			map [transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components) {
				if (c != transform)
					map [c] = copy.Attach (c.Copy ());
			}
			foreach (Transform child in transform.children)
				copy.transform.Adopt (child.gameObject.Clone (map).transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public string tag { get { return gameObject.tag; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		public Component GetComponent (string type)
		{
			return gameObject.GetComponent (type);
		}

		public T[] GetComponentsInChildren<T> ()
		{
			return gameObject.GetComponentsInChildren<T> ();
		}

		internal virtual Component Copy ()
		{
			return (Component)MemberwiseClone ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		private List<Routine> routines = new List<Routine> ();

		private class Routine
		{
			public IEnumerator body;
			public float due;
			public int frame;
		}

		public void StartCoroutine (IEnumerator routine)
		{
			var r = new Routine { body = routine };
			if (Step (r))
				routines.Add (r);
		}

		private static bool Step (Routine r)
		{
			r.frame = Host.frames;
			if (!r.body.MoveNext ())
				return false;
			r.due = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0f);
			return true;
		}

		internal void StepRoutines ()
		{
			foreach (Routine r in routines.ToArray ()) {
				if (r.frame < Host.frames && Time.time >= r.due && !Step (r))
					routines.Remove (r);
			}
		}

		public static void print (object message)
		{
			Host.Print (message + "");
		}

		/// <summary>
		/// Runs a message method as the engine does: the one on the most derived class that
		/// declares it, public or not. An exception is logged, and play goes on.
		/// </summary>
		internal void Call (string method, object arg = null)
		{
			MethodInfo m = Host.Message (GetType (), method);
			try {
				if (m != null)
					m.Invoke (this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters ().Length == 0 ? null : new [] { arg }, null);
			} catch (Exception e) {
				Host.Print (e.GetType ().Name + " in " + GetType ().Name + "." + method + ": " + e.Message);
			}
		}

		internal override Component Copy ()
		{
			var c = (MonoBehaviour)base.Copy ();
			c.awoken = c.started = false;
			c.routines = new List<Routine> ();
			return c;
		}
	}

	public class Transform : Component
	{
		internal Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		private Transform up;
		internal readonly List<Transform> children = new List<Transform> ();

		public Vector3 position {
			// Parent scale is left out of the world position here; Unity's world position also
			// applies the parents' scale.
			get { return up == null ? localPosition : up.position + up.rotation * localPosition; }
			set { localPosition = up == null ? value : Quaternion.Inverse (up.rotation) * (value - up.position); }
		}

		public Quaternion rotation {
			get { return up == null ? localRotation : up.rotation * localRotation; }
			set { localRotation = up == null ? value : Quaternion.Inverse (up.rotation) * value; }
		}

		/// <summary>
		/// Setting it keeps the world position and rotation.
		/// </summary>
		public Transform parent {
			get { return up; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				Detach ();
				if (value != null)
					value.Adopt (this);
				position = p;
				rotation = r;
			}
		}

		internal void Adopt (Transform child)
		{
			child.up = this;
			children.Add (child);
		}

		internal void Detach ()
		{
			if ((object)up != null)
				up.children.Remove (this);
			up = null;
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public Transform Find (string name)
		{
			// Matches direct children by exact name only; Unity's Transform.Find also takes a
			// slash-separated path.
			return children.FirstOrDefault (c => c.name == name);
		}

		public Transform FindChild (string name)
		{
			return Find (name);
		}

		public void LookAt (Transform target)
		{
			LookAt (target.position);
		}

		public void LookAt (Vector3 worldPosition)
		{
			rotation = Quaternion.LookRotation (worldPosition - position);
		}

		public void Rotate (float xAngle, float yAngle, float zAngle)
		{
			rotation = rotation * Quaternion.Euler (xAngle, yAngle, zAngle);
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformDirection (Vector3 direction)
		{
			return rotation * direction;
		}
	}

	/// <summary>
	/// The host program's part: it resets the scene, runs frames and plays the user's mouse. What
	/// the scripts print or draw goes to Log.
	/// A frame: due Awake and Start, FixedUpdate and physics, Update, coroutines, OnGUI, due Destroys.
	/// </summary>
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<(Object obj, float due)> doomed = new List<(Object, float)> ();
		private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo> ();
		private static GameObject pressed;
		internal static int frames;
		public static readonly List<string> Log = new List<string> ();

		public static void Reset ()
		{
			objects.Clear ();
			doomed.Clear ();
			Log.Clear ();
			frames = 0;
			pressed = null;
			Time.Reset ();
			Physics.touching.Clear ();
			Screen.SetResolution (800, 480, false);
			Input.mousePosition = Vector3.zero;
			GUI.skin = null;
			GUI.click = null;
			Application.loadedLevelName = null;
		}

		public static void Frame ()
		{
			frames++;
			Time.Advance ();
			MonoBehaviour[] due;
			// Disabled scripts get neither Awake nor Start here; Unity calls Awake on a disabled
			// script of an active object.
			while ((due = Behaviours ().Where (b => !b.started).ToArray ()).Length > 0) {
				foreach (MonoBehaviour b in due.Where (b => !b.awoken)) {
					b.awoken = true;
					b.Call ("Awake");
				}
				foreach (MonoBehaviour b in due) {
					b.started = true;
					b.Call ("Start");
				}
			}
			if (Time.timeScale > 0) {
				Each ("FixedUpdate");
				Physics.Step ();
			}
			Each ("Update");
			// Coroutines of a disabled script pause here; Unity keeps running them until the
			// object is deactivated.
			foreach (MonoBehaviour b in Behaviours ())
				b.StepRoutines ();
			Each ("OnGUI");
			GUI.click = null;
			foreach (var d in doomed.Where (d => d.due <= Time.time).ToArray ()) {
				doomed.Remove (d);
				Kill (d.obj);
			}
		}

		public static void Run (float seconds)
		{
			for (int i = (int)Math.Round (seconds / Time.Step); i > 0; i--)
				Frame ();
		}

		/// <summary>
		/// Clicks a screen point (y from the bottom): OnMouseDown on the collider under it, seen
		/// from the main camera, and GUI.Button in this frame's OnGUI pass.
		/// </summary>
		public static void Click (float x, float y)
		{
			Input.mousePosition = new Vector3 (x, y, 0);
			GUI.click = Input.mousePosition;
			RaycastHit hit;
			pressed = Physics.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector3.forward, out hit) ? hit.collider.gameObject : null;
			if (pressed != null)
				pressed.SendMessage ("OnMouseDown");
			Frame ();
		}

		/// <summary>
		/// Moves the held mouse to a screen point: OnMouseDrag on what the last click pressed.
		/// </summary>
		public static void Drag (float x, float y)
		{
			Input.mousePosition = new Vector3 (x, y, 0);
			if (pressed != null)
				pressed.SendMessage ("OnMouseDrag");
			Frame ();
		}

		internal static void Print (string line)
		{
			Log.Add (line);
		}

		internal static IEnumerable<GameObject> Live ()
		{
			return objects.Where (g => g.activeInHierarchy).ToArray ();
		}

		private static IEnumerable<MonoBehaviour> Behaviours ()
		{
			return Live ().SelectMany (g => g.components.OfType<MonoBehaviour> ()).Where (b => b.enabled).ToArray ();
		}

		private static void Each (string message)
		{
			foreach (MonoBehaviour b in Behaviours ()) {
				if (b.started && b.enabled && b.gameObject.activeInHierarchy)
					b.Call (message);
			}
		}

		internal static MethodInfo Message (Type type, string name)
		{
			MethodInfo m;
			if (messages.TryGetValue ((type, name), out m))
				return m;
			for (Type t = type; m == null && t != typeof (MonoBehaviour); t = t.BaseType)
				m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault (x => x.Name == name);
			return messages [(type, name)] = m;
		}

		/// <summary>
		/// Sends a message to every active object's scripts, as a plug-in's callbacks arrive.
		/// </summary>
		internal static void Broadcast (string message, object arg = null)
		{
			foreach (GameObject g in Live ())
				g.SendMessage (message, arg);
		}

		private static void Kill (Object o)
		{
			if (o.destroyed)
				return;
			// No OnDisable or OnDestroy is sent here, unlike Unity.
			o.destroyed = true;
			if (o is GameObject g) {
				objects.Remove (g);
				g.transform.Detach ();
				foreach (Transform child in g.transform.children.ToArray ())
					Kill (child.gameObject);
				foreach (Component c in g.components)
					c.destroyed = true;
			} else if (o is Component c) {
				c.gameObject.components.Remove (c);
			}
		}
	}

	public static class Time
	{
		internal const float Step = 0.02f;
		public static float timeScale = 1f;

		public static float time { get; private set; }

		public static float deltaTime { get; private set; }

		public static float unscaledDeltaTime { get; private set; }

		/// <summary>
		/// Scales with timeScale here; in Unity, fixedDeltaTime is a setting that timeScale does
		/// not change.
		/// </summary>
		public static float fixedDeltaTime { get { return Step * timeScale; } }

		internal static void Advance ()
		{
			unscaledDeltaTime = Step;
			deltaTime = Step * timeScale;
			time += deltaTime;
		}

		internal static void Reset ()
		{
			time = deltaTime = unscaledDeltaTime = 0f;
			timeScale = 1f;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Host.Print (message + "");
		}

		public static void DrawRay (Vector3 start, Vector3 dir)
		{
			// nothing is drawn here
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// Records and prints the level; its scene is not part of this project.
		/// </summary>
		public static void LoadLevel (string name)
		{
			loadedLevelName = name;
			Host.Print ("LoadLevel " + name);
		}
	}

	public static class PlayerPrefs
	{
		private const string File = "PlayerPrefs.txt";
		private static readonly Dictionary<string, int> ints = System.IO.File.Exists (File)
			? System.IO.File.ReadAllLines (File).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1]))
			: new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0)
		{
			int value;
			return ints.TryGetValue (key, out value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			ints [key] = value;
		}

		public static void Save ()
		{
			System.IO.File.WriteAllLines (File, ints.Select (p => p.Key + "=" + p.Value));
		}
	}
}
