// Stand-in for the Unity engine (UnityEngine): animation, sound, text, textures, the immediate GUI,
// the screen, the mouse, the camera and Resources. Nothing sounds and nothing is drawn in 3D; each
// GUI call prints a line of what it draws.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		public float speed = 1f;
		internal AnimationClip clip;
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState> ();
		private string playing;

		public void AddClip (AnimationClip clip, string newName)
		{
			states [newName] = new AnimationState { clip = clip };
			if (this.clip == null)
				this.clip = clip;
		}

		public AnimationState this [string name] {
			get {
				AnimationState state;
				states.TryGetValue (name, out state);
				return state;
			}
		}

		public AnimationClip GetClip (string name)
		{
			return states.ContainsKey (name) ? states [name].clip : null;
		}

		public bool Play (string animation)
		{
			if (!states.ContainsKey (animation))
				return false;
			playing = animation;
			clip = states [animation].clip;
			return true;
		}

		/// <summary>
		/// Switches at once, ignoring fadeLength; Unity blends into the new clip over that time.
		/// </summary>
		public void CrossFade (string animation, float fadeLength)
		{
			Play (animation);
		}

		public void Stop ()
		{
			playing = null;
		}

		/// <summary>
		/// No clip ever ends here, so a name stays playing until Stop or another Play; in Unity a
		/// clip that does not loop stops at its end.
		/// </summary>
		public bool IsPlaying (string name)
		{
			return playing == name;
		}

		public IEnumerator GetEnumerator ()
		{
			return states.Values.GetEnumerator ();
		}
	}

	public class Animator : Behaviour
	{
		private Dictionary<string, float> floats = new Dictionary<string, float> ();

		public void SetFloat (string name, float value)
		{
			floats [name] = value;
		}

		public float GetFloat (string name)
		{
			float value;
			floats.TryGetValue (name, out value);
			return value;
		}
	}

	public class AudioClip : Object
	{
	}

	public enum AudioRolloffMode
	{
		Logarithmic,
		Linear,
		Custom
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true, loop;
		public float volume = 1f, maxDistance = 500f;
		public AudioRolloffMode rolloffMode;

		/// <summary>
		/// Cleared only by Stop; Unity clears it once a clip that does not loop has finished.
		/// </summary>
		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
		}

		public void PlayOneShot (AudioClip clip)
		{
			isPlaying = true;
		}

		public void Stop ()
		{
			isPlaying = false;
		}
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material ();
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState active = new GUIStyleState ();
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle ();
	}

	public static class GUI
	{
		public static GUISkin skin;
		internal static Vector3? click;

		public static void DrawTexture (Rect position, Texture image)
		{
			Host.Print ("GUI.DrawTexture " + image + " " + position);
		}

		/// <summary>
		/// True in the OnGUI pass after the host clicked inside it; GUI y counts from the top.
		/// </summary>
		public static bool Button (Rect position, string text)
		{
			Host.Print ("GUI.Button " + skin + " " + position);
			return click.HasValue && position.Contains (click.Value.x, Screen.height - click.Value.y);
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 800;

		public static int height { get; private set; } = 480;

		/// <summary>
		/// Takes effect at once and ignores fullscreen; Unity applies the change when the frame
		/// ends.
		/// </summary>
		public static void SetResolution (int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; internal set; }
	}

	/// <summary>
	/// A plain orthographic view along +z, 40 world units high on the screen.
	/// </summary>
	public class Camera : Behaviour
	{
		private static float PixelsPerUnit { get { return Screen.height / 40f; } }

		public static Camera main {
			get {
				GameObject g = GameObject.FindGameObjectWithTag ("MainCamera");
				return g == null ? null : g.GetComponent<Camera> ();
			}
		}

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3 ((position.x - c.x) * PixelsPerUnit + Screen.width / 2f, (position.y - c.y) * PixelsPerUnit + Screen.height / 2f, position.z - c.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3 ((position.x - Screen.width / 2f) / PixelsPerUnit + c.x, (position.y - Screen.height / 2f) / PixelsPerUnit + c.y, position.z + c.z);
		}
	}

	/// <summary>
	/// Loads from the Resources folder beside the program: a texture or a GUI skin (its button's
	/// active background) from a PNG, a sound from a WAV file; null when there is none.
	/// </summary>
	public static class Resources
	{
		public static Object Load (string path, Type systemTypeInstance)
		{
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName (path);
			if (systemTypeInstance == typeof (AudioClip))
				return File.Exists (file + ".wav") ? new AudioClip { name = name } : null;
			if (!File.Exists (file + ".png"))
				return null;
			// Reads no pixels, only the PNG's big-endian width and height at bytes 16 and 20, in
			// its header chunk.
			byte[] png = File.ReadAllBytes (file + ".png");
			var texture = new Texture2D (BinaryPrimitives.ReadInt32BigEndian (png.AsSpan (16)), BinaryPrimitives.ReadInt32BigEndian (png.AsSpan (20))) { name = name };
			if (systemTypeInstance == typeof (GUISkin)) {
				var skin = new GUISkin { name = name };
				skin.button.active.background = texture;
				return skin;
			}
			return systemTypeInstance.IsAssignableFrom (typeof (Texture2D)) ? texture : null;
		}
	}
}
