// Stand-in for the Unity engine, not Unity itself: objects, components, the level and the frame loop,
// with only the members that the scripts, the start and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		// A destroyed object compares equal to null, as in Unity.
		static bool Alive (Object o) => o is not null && !o.destroyed;
		public static bool operator == (Object a, Object b) => Alive (a) ? ReferenceEquals (a, b) : !Alive (b);
		public static bool operator != (Object a, Object b) => !(a == b);
		public static implicit operator bool (Object o) => Alive (o);
		public override bool Equals (object o) => ReferenceEquals (this, o);
		public override int GetHashCode () => base.GetHashCode ();

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var g = Copy ((GameObject)original, null);
			g.name += "(Clone)";
			// The clone is always made active, unlike Unity, where it keeps the original's active
			// state, so an inactive template gives an inactive clone.
			g.SetActive (true);
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g;
		}

		static GameObject Copy (GameObject original, Transform parent)
		{
			var g = new GameObject (original.name) { tag = original.tag, activeSelf = original.activeSelf };
			g.transform.parent = parent;
			g.transform.position = original.transform.position;
			foreach (var c in original.components.Skip (1)) {
				var copy = (Component)c.MemberwiseClone ();
				copy.gameObject = g;
				g.components.Add (copy);
			}
			foreach (var child in original.transform.children)
				Copy (child.gameObject, g.transform);
			return g;
		}

		/// <summary>
		/// Only a GameObject can be destroyed here: a component throws an InvalidCastException,
		/// where Unity removes just the component.
		/// </summary>
		public static void Destroy (Object obj) => Engine.doomed.Add ((GameObject)obj);

		public static Object FindObjectOfType (Type type) =>
			GameObject.Active.SelectMany (g => g.components).FirstOrDefault (type.IsInstanceOfType);
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public Transform transform => (Transform)components [0];

		public GameObject (string name)
		{
			this.name = name;
			AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public void SetActive (bool value) => activeSelf = value;

		public T AddComponent<T> () where T : Component, new ()
		{
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T[] GetComponentsInChildren<T> () => components.OfType<T> ()
			.Concat (transform.children.Where (c => c.gameObject.activeSelf).SelectMany (c => c.gameObject.GetComponentsInChildren<T> ())).ToArray ();

		internal static IEnumerable<GameObject> Active => Engine.objects.Where (g => g.activeInHierarchy);
		public static GameObject Find (string name) => Active.FirstOrDefault (g => g.name == name);
		public static GameObject FindWithTag (string tag) => Active.FirstOrDefault (g => g.tag == tag);
		public static GameObject FindGameObjectWithTag (string tag) => FindWithTag (tag);
		public static GameObject[] FindGameObjectsWithTag (string tag) => Active.Where (g => g.tag == tag).ToArray ();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag => gameObject.tag;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		internal object Call (string method, params object[] args) =>
			GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, args);

		/// <summary>
		/// Any yielded value but WaitForSeconds, null included, waits no time, so a routine started
		/// in Update resumes in the same frame, unlike Unity, which waits for the next one.
		/// </summary>
		public void StartCoroutine (string methodName, object value = null) =>
			Engine.Resume (this, (IEnumerator)(value is null ? Call (methodName) : Call (methodName, value)));

		public static void print (object message) => Debug.Log (message);
	}

	public class Transform : Component
	{
		Vector3 local;
		Transform up;
		internal List<Transform> children = new List<Transform> ();
		public Quaternion rotation = Quaternion.identity;
		public Vector3 forward = new Vector3 (0, 0, 1);

		public Vector3 position {
			get => up is null ? local : up.position + local;
			set => local = up is null ? value : value - up.position;
		}

		public Transform parent {
			get => up;
			set {
				var p = position;
				up?.children.Remove (this);
				up = value;
				up?.children.Add (this);
				position = p;
			}
		}

		public Transform Find (string name) => children.FirstOrDefault (c => c.name == name);

		// Nothing is rendered: facing the point is enough.
		public void LookAt (Vector3 point) => forward = point - position;
	}

	public class RectTransform : Transform { }

	/// <summary>
	/// The frame loop, the one part that is not Unity API: fixed steps of 0.02 s, Start, Update, then
	/// coroutines, then what Destroy took out.
	/// </summary>
	public static class Engine
	{
		public const float step = 0.02f;
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<GameObject> doomed = new List<GameObject> ();
		internal static List<(MonoBehaviour owner, IEnumerator routine, float until)> waiting = new ();

		public static void ReleaseKey (KeyCode key) => Input.released.Add (key);

		public static void Run (float seconds)
		{
			for (int i = (int)Math.Round (seconds / step); i > 0; i--) {
				Time.deltaTime = step * Time.timeScale;
				Time.timeSinceLevelLoad += Time.deltaTime;
				var scripts = GameObject.Active.SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();
				foreach (var s in scripts.Where (s => !s.started)) {
					s.started = true;
					s.Call ("Start");
				}
				foreach (var s in scripts)
					if (s && s.gameObject.activeInHierarchy)
						s.Call ("Update");
				foreach (var w in waiting.ToList ()) {
					if (!w.owner)
						waiting.Remove (w);
					else if (Time.timeSinceLevelLoad >= w.until) {
						waiting.Remove (w);
						Resume (w.owner, w.routine);
					}
				}
				doomed.ForEach (Remove);
				doomed.Clear ();
				Input.released.Clear ();
			}
		}

		internal static void Resume (MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext ())
				waiting.Add ((owner, routine, Time.timeSinceLevelLoad + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		internal static void Remove (GameObject g)
		{
			foreach (var child in g.transform.children)
				Remove (child.gameObject);
			foreach (var c in g.components)
				c.destroyed = true;
			g.destroyed = true;
			objects.Remove (g);
		}
	}

	public static class Time
	{
		public static float deltaTime, timeSinceLevelLoad, timeScale = 1;
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		public static int loadedLevel;
		public static RuntimePlatform platform;

		public static void LoadLevel (int index)
		{
			Engine.objects.ToList ().ForEach (Engine.Remove);
			Engine.waiting.Clear ();
			Engine.doomed.Clear ();
			loadedLevel = index;
			Time.timeSinceLevelLoad = 0;
			// Unity keeps timeScale across level loads; this stub resets it to 1, and it builds
			// nothing itself: Level.Load makes the objects.
			Time.timeScale = 1;
		}
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		internal static HashSet<KeyCode> released = new HashSet<KeyCode> ();
		public static Vector3 mousePosition;
		public static bool GetKeyUp (KeyCode key) => released.Contains (key);
		/// <summary>
		/// Always false here, whatever the mouse does, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown (int button) => false;
	}
}
