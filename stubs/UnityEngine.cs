// Stand-in for the Unity engine and its UI (UnityEngine, UnityEngine.UI): only what the scripts and the
// example call. No physics, drawing or sound: a frame loop, scenes, PlayerPrefs, and a printed line for
// what a player would hear or see. Engine is the host's side, which the example drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> scene = new List<GameObject> ();
		public static Dictionary<string, Action> builders = new Dictionary<string, Action> (StringComparer.OrdinalIgnoreCase);
		internal static string pending;
		internal static List<Invocation> invokes = new List<Invocation> ();

		public static void Frame (float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			AwakeAll ();
			foreach (MonoBehaviour b in Live (1)) {
				b.state = 2;
				Call (b, "Start", null);
			}
			foreach (MonoBehaviour b in Live (2)) {
				if (!b.gameObject.destroyed) {
					Call (b, "Update", null);
				}
			}
			foreach (Invocation i in invokes.ToArray ()) {
				while (i.at <= Time.time && invokes.Contains (i)) {
					if (i.rate <= 0 || i.behaviour.gameObject.destroyed) {
						invokes.Remove (i);
					}
					i.at += i.rate;
					if (!i.behaviour.gameObject.destroyed) {
						Call (i.behaviour, i.method, null);
					}
				}
			}
			if (pending != null) {
				foreach (GameObject g in scene) {
					g.destroyed = true;
				}
				scene.Clear ();
				invokes.Clear ();
				Application.loadedLevelName = pending;
				Time.timeSinceLevelLoad = 0;
				pending = null;
				builders [Application.loadedLevelName] ();
				AwakeAll ();
			}
		}

		static void AwakeAll ()
		{
			for (List<MonoBehaviour> fresh = Live (0); fresh.Count > 0; fresh = Live (0)) {
				foreach (MonoBehaviour b in fresh) {
					b.state = 1;
					Call (b, "Awake", null);
				}
			}
		}

		static List<MonoBehaviour> Live (int state)
		{
			return scene.Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<MonoBehaviour> ()).Where (b => b.state == state).ToList ();
		}

		internal static void Call (Component target, string method, object value)
		{
			MethodInfo m = target.GetType ().GetMethod (method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (m != null) {
				m.Invoke (target, (m.GetParameters ().Length == 0) ? null : new [] { value });
			}
		}
	}

	class Invocation
	{
		public MonoBehaviour behaviour;
		public string method;
		public float at, rate;
	}

	public class Object
	{
		public string name;

		/// <summary>
		/// Unlike Unity, the copy keeps the original's name without "(Clone)", the rotation
		/// argument is ignored, and the position is set as the local position.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = ((GameObject)original).Copy ();
			copy.transform.localPosition = position;
			return copy;
		}

		/// <summary>
		/// Unlike Unity, which waits until the end of the current frame, this removes the object
		/// and its children from the scene at once. Only GameObjects are accepted, whereas Unity
		/// also destroys components.
		/// </summary>
		public static void Destroy (Object obj)
		{
			GameObject g = (GameObject)obj;
			foreach (Transform child in g.transform.children.ToArray ()) {
				Destroy (child.gameObject);
			}
			g.transform.parent = null;
			g.destroyed = true;
			Engine.scene.Remove (g);
		}

		public static void DestroyImmediate (Object obj)
		{
			Destroy (obj);
		}
	}

	public class GameObject : Object
	{
		List<Component> components = new List<Component> ();
		bool active = true;
		internal bool destroyed;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			Engine.scene.Add (this);
			transform = AddComponent<Transform> ();
			foreach (Type type in types) {
				AddComponent (type);
			}
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			active = value;
		}

		public static GameObject Find (string name)
		{
			return Engine.scene.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof (T));
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> ()
		{
			return components.OfType<T> ().ToArray ();
		}

		public T GetComponentInChildren<T> ()
		{
			T found = GetComponent<T> ();
			foreach (Transform child in transform.children) {
				if (found == null && child.gameObject.activeSelf) {
					found = child.gameObject.GetComponentInChildren<T> ();
				}
			}
			return found;
		}

		/// <summary>
		/// A method no behaviour has is silently skipped here, whereas Unity's default
		/// BroadcastMessage reports an error when no component receives the message.
		/// </summary>
		public void BroadcastMessage (string method, object value = null)
		{
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour> ()) {
				Engine.Call (b, method, value);
			}
			foreach (Transform child in transform.children.ToArray ()) {
				if (child.gameObject.activeSelf) {
					child.gameObject.BroadcastMessage (method, value);
				}
			}
		}

		internal GameObject Copy ()
		{
			GameObject copy = new GameObject (name) { tag = tag, active = active };
			foreach (Component c in components.Skip (1)) {
				copy.components.Add (c.CopyTo (copy));
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Copy ().transform.parent = copy.transform;
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public new string name {
			get { return gameObject.name; }
		}

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		public void BroadcastMessage (string method, object value = null)
		{
			gameObject.BroadcastMessage (method, value);
		}

		internal Component CopyTo (GameObject owner)
		{
			Component c = (Component)MemberwiseClone ();
			c.gameObject = owner;
			return c;
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;
		public Vector3 localPosition, eulerAngles;

		// No rotation or scale in the stand-in: the world position adds up the local ones.
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add (this);
				}
			}
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild (int index)
		{
			return children [index];
		}
	}

	public class MonoBehaviour : Component
	{
		internal int state;

		public static void print (object message)
		{
			Console.WriteLine (message);
		}

		public void Invoke (string method, float time)
		{
			InvokeRepeating (method, time, 0);
		}

		public void InvokeRepeating (string method, float time, float repeatRate)
		{
			Engine.invokes.Add (new Invocation { behaviour = this, method = method, at = Time.time + time, rate = repeatRate });
		}
	}

	public static class Time
	{
		public static float time, deltaTime, timeSinceLevelLoad, timeScale = 1;
	}

	public static class Application
	{
		public static string loadedLevelName;

		public static void LoadLevel (string name)
		{
			Engine.pending = name;
		}

		public static void OpenURL (string url)
		{
			Console.WriteLine ("Open URL: " + url);
		}
	}

	/// <summary>
	/// Values live only in memory for the run, unlike Unity, which saves them between runs.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object> ();

		public static int GetInt (string key, int defaultValue)
		{
			return values.ContainsKey (key) ? (int)values [key] : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			values [key] = value;
		}

		public static string GetString (string key, string defaultValue)
		{
			return values.ContainsKey (key) ? (string)values [key] : defaultValue;
		}
	}

	public class AudioClip : Object
	{
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioSource : Component
	{
		public void PlayOneShot (AudioClip clip)
		{
			if (!AudioListener.pause) {
				Console.WriteLine ("Sound: " + clip.name);
			}
		}
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class AnimationState
	{
		public float speed = 1, time, length;
	}

	public class Animation : Component
	{
		public Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState> ();
		public string clip;

		public AnimationState this [string name] {
			get { return states [name]; }
		}

		/// <summary>
		/// Play only records the name in clip. Unity's Play leaves clip unchanged and animates over
		/// time.
		/// </summary>
		public void Play (string name)
		{
			clip = name;
		}
	}

	public class Camera : Component
	{
		public static Camera main {
			get { return Engine.scene.Where (g => g.tag == "MainCamera" && g.activeInHierarchy).Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c != null); }
		}
	}

	public class Material
	{
		public Color color = new Color (1, 1, 1);
		public Texture mainTexture;
		Dictionary<string, Texture> textures = new Dictionary<string, Texture> ();

		public void SetTexture (string name, Texture value)
		{
			textures [name] = value;
		}

		public Texture GetTexture (string name)
		{
			return textures.ContainsKey (name) ? textures [name] : null;
		}

		internal Material Copy ()
		{
			Material copy = (Material)MemberwiseClone ();
			copy.textures = new Dictionary<string, Texture> (textures);
			return copy;
		}
	}

	public class Renderer : Component
	{
		public Material sharedMaterial = new Material ();
		Material own;

		public Material material {
			get { return own ?? (own = sharedMaterial.Copy ()); }
		}
	}

	public class Projector : Component
	{
		public Material material = new Material ();
	}

	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
	}

	public class Collision
	{
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;

		/// <summary>
		/// Empty here, so nothing is pushed, while Unity applies the force to the body.
		/// </summary>
		public void AddExplosionForce (float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		/// <summary>
		/// withChildren is ignored and only this system's flag is set, while Unity also plays child
		/// systems when it is true.
		/// </summary>
		public void Play (bool withChildren)
		{
			isPlaying = true;
		}
	}

	public class HideInInspector : Attribute
	{
	}

	public struct Vector3
	{
		public float x, y, z;
		public static Vector3 zero = new Vector3 (0, 0, 0);

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator * (Vector3 v, float d)
		{
			return new Vector3 (v.x * d, v.y * d, v.z * d);
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity = new Quaternion ();
	}

	public struct Color
	{
		public float r, g, b, a;
		public static Color black = new Color (0, 0, 0);
		public static Color green = new Color (0, 1, 0);

		public Color (float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString ()
		{
			return string.Format ("RGBA({0}, {1}, {2}, {3})", r, g, b, a);
		}
	}

	public static class Mathf
	{
		public const float Rad2Deg = (float)(180 / Math.PI);

		public static int Abs (int value)
		{
			return Math.Abs (value);
		}

		public static float Abs (float value)
		{
			return Math.Abs (value);
		}

		public static float Atan2 (float y, float x)
		{
			return (float)Math.Atan2 (y, x);
		}
	}

	public static class Random
	{
		static System.Random source = new System.Random ();

		public static Vector3 insideUnitSphere {
			get {
				Vector3 v;
				do {
					v = new Vector3 (Next (), Next (), Next ());
				} while (v.x * v.x + v.y * v.y + v.z * v.z > 1);
				return v;
			}
		}

		static float Next ()
		{
			return (float)(source.NextDouble () * 2 - 1);
		}
	}

	public static class Input
	{
		public static Vector3 acceleration;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum FullScreenMovieControlMode
	{
		Hidden
	}

	public enum FullScreenMovieScalingMode
	{
		AspectFill
	}

	public static class Handheld
	{
		public static void PlayFullScreenMovie (string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Console.WriteLine ("Movie: " + path);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		public Sprite sprite;
	}

	public class RawImage : Component
	{
		public Texture texture;
	}

	public class Button : Component
	{
		public bool interactable = true;
	}
}
