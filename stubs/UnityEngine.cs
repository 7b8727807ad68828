// Stand-in for the Unity engine (UnityEngine), not Unity itself: a plain scene of GameObjects and components,
// the MonoBehaviour messages, coroutines, Instantiate and Destroy, and the host's part that Unity's player does
// (UnityHost: frames, device input, Resources, the scene loader's field values). Only the members the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {
#pragma warning disable CS0660, CS0661
	public class Object {
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string m_name;
		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool Alive (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }
		// A destroyed object compares equal to null and tests false, as in Unity.
		public static implicit operator bool (Object o) { return Alive (o); }
		public static bool operator == (Object a, Object b) { return Alive (a) || Alive (b) ? ReferenceEquals (a, b) : true; }
		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static T Instantiate<T> (T original) where T : Object {
			if (!original)
				throw new ArgumentException ("The Object you want to instantiate is null.");
			// Only a GameObject can be copied here; passing a component fails on the cast. Unity
			// instead copies the component's GameObject and returns the matching component.
			return (T)(Object)UnityHost.Clone ((GameObject)(Object)original);
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			T copy = Instantiate (original);
			var root = ((GameObject)(Object)copy).transform;
			root.localPosition = position;
			root.localRotation = rotation;
			return copy;
		}

		// Takes effect at the end of the frame.
		public static void Destroy (Object obj) {
			if (obj)
				UnityHost.pending.Add (obj);
		}

		/// <summary>
		/// No OnDestroy message is ever sent in this stub. Unity calls OnDestroy on destroyed
		/// behaviours that had been awoken.
		/// </summary>
		public static void DestroyImmediate (Object obj) {
			if (!obj)
				return;
			if (obj is GameObject go) {
				go.m_active = false;
				UnityHost.Refresh (go);
				foreach (var c in go.GetComponentsInChildren<Component> (true))
					c.destroyed = c.gameObject.destroyed = true;
				go.transform.SetParent (null);
				UnityHost.objects.RemoveAll (o => o.destroyed);
				return;
			}
			if (obj is MonoBehaviour mb && mb.enabledSent) {
				mb.enabledSent = false;
				UnityHost.StopAll (mb);
				mb.Send ("OnDisable");
			}
			if (obj is Component comp)
				comp.gameObject.components.Remove (comp);
			obj.destroyed = true;
		}

		public static Object FindObjectOfType (Type type) {
			return UnityHost.objects.Where (o => o.activeInHierarchy && o.inScene)
				.SelectMany (o => o.components).FirstOrDefault (type.IsInstanceOfType);
		}

		/// <summary>
		/// Does nothing here, as this stub never loads another scene; Unity keeps the object alive
		/// across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) {
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		internal bool m_active = true;
		internal bool asset;
		public Transform transform { get; private set; }

		public GameObject (string name = "New Game Object") {
			this.name = name;
			UseTransform (new Transform ());
			UnityHost.objects.Add (this);
		}

		internal bool inScene { get { return !destroyed && !transform.root.gameObject.asset; } }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy { get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value) {
			if (m_active == value)
				return;
			m_active = value;
			UnityHost.Refresh (this);
		}

		internal void UseTransform (Transform t) {
			t.m_gameObject = this;
			if (transform != null) {
				t.localPosition = transform.localPosition;
				t.localRotation = transform.localRotation;
				t.localScale = transform.localScale;
				t.children = transform.children;
				t.children.ForEach (c => c.m_parent = t);
				t.m_parent = transform.m_parent;
				if (t.m_parent != null)
					t.m_parent.children[t.m_parent.children.IndexOf (transform)] = t;
				components.Remove (transform);
			}
			components.Insert (0, t);
			transform = t;
		}

		public Component AddComponent (Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes (typeof (RequireComponent), true))
				if (GetComponent (r.type) == null)
					AddComponent (r.type);
			if (typeof (Transform).IsAssignableFrom (type)) {
				if (!type.IsInstanceOfType (transform))
					UseTransform ((Transform)Activator.CreateInstance (type));
				return transform;
			}
			var c = (Component)Activator.CreateInstance (type, true);
			c.m_gameObject = this;
			// Unity's serializer never leaves a serialized event field null.
			foreach (var f in UnityHost.SerializedFields (type))
				if (typeof (UnityEventBase).IsAssignableFrom (f.FieldType) && f.GetValue (c) == null)
					f.SetValue (c, Activator.CreateInstance (f.FieldType));
			components.Add (c);
			UnityHost.Refresh (this);
			return c;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		public Component GetComponent (Type type) { return components.FirstOrDefault (type.IsInstanceOfType); }

		public T GetComponent<T> () {
			foreach (var c in components)
				if (c is T t)
					return t;
			return default (T);
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive = false) {
			var list = new List<T> ();
			Collect (this, list, includeInactive);
			return list.ToArray ();
		}

		static void Collect<T> (GameObject go, List<T> list, bool includeInactive) {
			if (!includeInactive && !go.activeInHierarchy)
				return;
			list.AddRange (go.components.OfType<T> ());
			foreach (var child in go.transform.children.ToArray ())
				Collect (child.gameObject, list, includeInactive);
		}
	}

	public class Component : Object {
		[NonSerialized] internal GameObject m_gameObject;
		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public T GetComponent<T> () { return m_gameObject.GetComponent<T> (); }
		public T GetComponentInChildren<T> () { return m_gameObject.GetComponentsInChildren<T> ().FirstOrDefault (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T> (includeInactive); }

		public T GetComponentInParent<T> () {
			for (var t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T> ();
				if (c != null)
					return c;
			}
			return default (T);
		}
	}

	public class Transform : Component {
		[NonSerialized] internal Transform m_parent;
		[NonSerialized] internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return m_parent; } set { SetParent (value); } }
		public Transform root { get { return m_parent == null ? this : m_parent.root; } }

		public Vector3 position {
			get { return m_parent == null ? localPosition : m_parent.position + m_parent.rotation * localPosition; }
			set { localPosition = m_parent == null ? value : Quaternion.Inverse (m_parent.rotation) * (value - m_parent.position); }
		}

		public Quaternion rotation {
			get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse (m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }

		public void SetParent (Transform newParent) { SetParent (newParent, true); }

		// Like Unity, the world position and rotation stay by default, so the local values change.
		public void SetParent (Transform newParent, bool worldPositionStays) {
			Vector3 p = position;
			Quaternion r = rotation;
			if (m_parent != null)
				m_parent.children.Remove (this);
			m_parent = newParent;
			if (newParent != null)
				newParent.children.Add (this);
			if (worldPositionStays) {
				position = p;
				rotation = r;
			}
			UnityHost.Refresh (gameObject);
		}

		public Transform FindChild (string n) { return children.FirstOrDefault (c => c.name == n); }
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition, sizeDelta, anchorMin, anchorMax;
		public Vector2 pivot = new Vector2 (0.5f, 0.5f);
	}

	public class Behaviour : Component {
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, enabledSent, started;

		public Coroutine StartCoroutine (IEnumerator routine) { return UnityHost.StartCoroutine (this, routine); }
		public void StopCoroutine (IEnumerator routine) { UnityHost.coroutines.RemoveAll (c => c.routine == routine); }
		public void StopAllCoroutines () { UnityHost.StopAll (this); }

		// A message is the method of that name on the most derived class that has one, private or public.
		internal object Send (string message) {
			MethodInfo m = null;
			for (var t = GetType (); m == null && t != typeof (MonoBehaviour); t = t.BaseType)
				m = t.GetMethod (message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			try {
				return m == null ? null : m.Invoke (this, null);
			} catch (TargetInvocationException e) {
				Debug.Log (e.InnerException);
				return null;
			}
		}
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float wakeAt;
		internal int frame;
	}

	public sealed class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	/// <summary>The host's part, which Unity's player does and no script calls.</summary>
	public static class UnityHost {
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static List<Object> pending = new List<Object> ();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object> ();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode> (), keysNext = new HashSet<KeyCode> ();
		static int frame;
		/// <summary>Every line that Debug.Log wrote since the scene was cleared.</summary>
		public static readonly List<string> log = new List<string> ();

		/// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, then the destroys of the frame.</summary>
		public static void Frame (float seconds = 0.02f) {
			frame++;
			Time.deltaTime = seconds;
			Time.realtimeSinceStartup += seconds;
			keysDown = keysNext;
			keysNext = new HashSet<KeyCode> ();
			var behaviours = objects.Where (o => o.inScene).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (var b in behaviours)
				if (!b.started && Live (b)) {
					b.started = true;
					if (b.Send ("Start") is IEnumerator e)
						b.StartCoroutine (e);
				}
			// FixedUpdate runs exactly once per frame here and LateUpdate is never sent. Unity
			// runs FixedUpdate on its own fixed timestep, zero or more times per frame.
			foreach (var message in new[] { "FixedUpdate", "Update" })
				foreach (var b in behaviours)
					if (b.started && Live (b))
						b.Send (message);
			foreach (var c in coroutines.ToArray ())
				if (coroutines.Contains (c) && c.frame < frame && Time.realtimeSinceStartup >= c.wakeAt - 0.0001f && !Step (c))
					coroutines.Remove (c);
			foreach (var o in pending.ToArray ())
				Object.DestroyImmediate (o);
			pending.Clear ();
		}

		/// <summary>Runs frames of the given length for the given time.</summary>
		public static void Run (float seconds, float frameTime = 0.02f) {
			for (float t = 0; t < seconds - 0.0001f; t += frameTime)
				Frame (frameTime);
		}

		/// <summary>Presses a key for the next frame.</summary>
		public static void PressKey (KeyCode key) { keysNext.Add (key); }

		/// <summary>A prefab: an object outside the scene that only Instantiate brings in.</summary>
		public static GameObject Prefab (string name) { return new GameObject (name) { asset = true }; }

		public static void AddResource (string path, Object asset) { resources[path] = asset; }

		/// <summary>Sets a field, private [SerializeField] ones too, as Unity's scene loader does.</summary>
		public static void Set (object target, string field, object value) {
			for (var t = target.GetType (); t != null; t = t.BaseType) {
				var f = t.GetField (field, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f != null) {
					f.SetValue (target, value);
					return;
				}
			}
			throw new MissingFieldException (target.GetType ().Name, field);
		}

		/// <summary>Destroys every object, so static instances read as null again, and resets the device.</summary>
		public static void Clear () {
			foreach (var o in objects.ToArray ())
				if (o.transform.parent == null)
					Object.DestroyImmediate (o);
			coroutines.Clear ();
			pending.Clear ();
			resources.Clear ();
			keysNext.Clear ();
			log.Clear ();
			Input.deviceOrientation = DeviceOrientation.Portrait;
			Input.acceleration = new Vector3 (0f, -1f, 0f);
			Input.gyro.enabled = false;
			Input.gyro.attitude = Quaternion.identity;
			Application.platform = RuntimePlatform.Android;
			Screen.width = 1080;
			Screen.height = 1920;
		}

		static bool Live (MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && b.gameObject.inScene; }

		// Sends Awake, OnEnable and OnDisable to the behaviours under go whose state changed.
		internal static void Refresh (GameObject go) {
			foreach (var b in go.GetComponentsInChildren<MonoBehaviour> (true)) {
				if (!b.awoken && Live (b)) {
					b.awoken = true;
					b.Send ("Awake");
				}
				if (Live (b) && !b.enabledSent) {
					b.enabledSent = true;
					b.Send ("OnEnable");
				} else if (!Live (b) && b.enabledSent) {
					b.enabledSent = false;
					StopAll (b);
					b.Send ("OnDisable");
				}
			}
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine) {
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add (c);
			if (!Step (c))
				coroutines.Remove (c);
			return c;
		}

		internal static void StopAll (MonoBehaviour owner) { coroutines.RemoveAll (c => c.owner == (object)owner); }

		static bool Step (Coroutine c) {
			try {
				if (!c.routine.MoveNext ())
					return false;
			} catch (Exception e) {
				Debug.Log (e);
				return false;
			}
			c.frame = frame;
			// Any yield other than WaitForSeconds resumes on the next frame, so yielding a
			// Coroutine waits one frame here. Unity waits until that coroutine ends.
			c.wakeAt = c.routine.Current is WaitForSeconds w ? Time.realtimeSinceStartup + w.seconds : 0f;
			return true;
		}

		internal static IEnumerable<FieldInfo> SerializedFields (Type type) {
			for (var t = type; t != typeof (Object); t = t.BaseType)
				foreach (var f in t.GetFields (BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined (typeof (SerializeField)) || t.Assembly == typeof (Object).Assembly))
						yield return f;
		}

		// Copies the hierarchy with the serialized fields of every component; references into the copied
		// hierarchy, listeners included, point at the copies.
		internal static GameObject Clone (GameObject original) {
			var map = new Dictionary<Object, Object> ();
			var copy = CloneTree (original, null, map);
			foreach (var pair in map)
				if (pair.Key is Component c)
					foreach (var f in SerializedFields (c.GetType ()))
						f.SetValue (pair.Value, Remap (f.GetValue (c), map));
			copy.name = original.name + "(Clone)";
			copy.asset = false;
			Refresh (copy);
			return copy;
		}

		static GameObject CloneTree (GameObject original, Transform parent, Dictionary<Object, Object> map) {
			var go = new GameObject (original.name) { asset = true, m_active = original.m_active };
			if (parent != null) {
				go.transform.SetParent (parent, false);
				go.asset = false;
			}
			map[original] = go;
			foreach (var c in original.components) {
				Component cc;
				if (c is Transform) {
					cc = go.AddComponent (c.GetType ());
				} else {
					cc = (Component)Activator.CreateInstance (c.GetType (), true);
					cc.m_gameObject = go;
					go.components.Add (cc);
				}
				map[c] = cc;
			}
			foreach (var child in original.transform.children)
				CloneTree (child.gameObject, go.transform, map);
			return go;
		}

		static object Remap (object value, Dictionary<Object, Object> map) {
			if (value is Object o)
				return map.TryGetValue (o, out var copy) ? copy : o;
			if (value is UnityEventBase e)
				return e.CopyFor (map);
			return value;
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// realtimeSinceStartup advances only by the frame lengths given to Frame, not by
		/// wall-clock time as in Unity, so Thread.Sleep does not move it.
		/// </summary>
		public static float realtimeSinceStartup { get; internal set; }
	}

	public class Gyroscope {
		public bool enabled;
		public Quaternion attitude = Quaternion.identity;
	}

	/// <summary>Device input; the host sets it.</summary>
	public static class Input {
		public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.Portrait;
		public static Vector3 acceleration { get; set; } = new Vector3 (0f, -1f, 0f);
		public static Gyroscope gyro { get; } = new Gyroscope ();
		public static bool multiTouchEnabled { get; set; }
		public static bool GetKeyDown (KeyCode key) { return UnityHost.keysDown.Contains (key); }
	}

	public struct Resolution {
		public int width, height;
	}

	public static class Screen {
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static float dpi { get; set; } = 400f;
		public static ScreenOrientation orientation { get; set; }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public static class Application {
		public static RuntimePlatform platform { get; set; }
		/// <summary>
		/// Quit and OpenURL only log a line here; Unity quits the player and opens the URL.
		/// </summary>
		public static void Quit () { Debug.Log ("Application.Quit"); }
		public static void OpenURL (string url) { Debug.Log ("Application.OpenURL " + url); }
	}

	public static class Debug {
		public static void Log (object message) {
			lock (UnityHost.log)
				UnityHost.log.Add (message + "");
			Console.WriteLine (message);
		}
	}

	public static class Handheld {
		/// <summary>
		/// Only logs here; Unity plays the movie.
		/// </summary>
		public static void PlayFullScreenMovie (string path, Color bgColor, FullScreenMovieControlMode controlMode) {
			Debug.Log ("Handheld.PlayFullScreenMovie " + path + " " + bgColor + " " + controlMode);
		}
	}

	public class ResourceRequest {
		public Object asset;
		// An asynchronous load finishes a moment after it starts.
		internal float readyAt;
		public bool isDone { get { return Time.realtimeSinceStartup >= readyAt; } }
	}

	public static class Resources {
		public static ResourceRequest LoadAsync<T> (string path) where T : Object {
			Object asset;
			UnityHost.resources.TryGetValue (path, out asset);
			return new ResourceRequest { asset = asset as T, readyAt = Time.realtimeSinceStartup + 0.05f };
		}

		/// <summary>
		/// Does nothing here and returns nothing; Unity frees unreferenced assets and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets () {
		}
	}

	/// <summary>
	/// Keeps only the bools set on it, with no controller or states, unlike Unity's Animator.
	/// </summary>
	public class Animator : Behaviour {
		[NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		public bool GetBool (string name) { return bools.TryGetValue (name, out var b) && b; }
		public void SetBool (string name, bool value) { bools[name] = value; }
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public RenderTexture targetTexture;
	}

	public class Skybox : Behaviour {
		public Material material;
	}

	public class Material : Object {
	}

	public class Sprite : Object {
	}

	public class Texture : Object {
	}

	public class RenderTexture : Texture {
		public int width, height;
		public FilterMode filterMode;
		public bool useMipMap;
		public RenderTexture (int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer {
	}

	public class SerializeField : Attribute {
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute (string header) { }
	}

	public class SpaceAttribute : Attribute {
		public SpaceAttribute (float height) { }
	}

	public class TooltipAttribute : Attribute {
		public TooltipAttribute (string tooltip) { }
	}

	public class TextAreaAttribute : Attribute {
	}

	public class RangeAttribute : Attribute {
		public RangeAttribute (float min, float max) { }
	}

	public class ExecuteInEditMode : Attribute {
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent (Type type) { this.type = type; }
	}

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public enum RuntimePlatform { Android, IPhonePlayer }
	public enum KeyCode { None, Escape = 27 }
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FilterMode { Point, Bilinear, Trilinear }
}
