// Stand-in for the Unity engine, not Unity itself: values, navigation, camera, physics, animation, sound
// and UI parts as plain state, with only the members that the scripts, the start and the tests call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + -b;
		public static Vector3 operator - (Vector3 a) => a * -1;
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator * (float d, Vector3 a) => a * d;

		public static float Distance (Vector3 a, Vector3 b)
		{
			var d = a - b;
			return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float d = Distance (current, target);
			return d <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / d);
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion ();
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
	}

	public static class Random
	{
		static System.Random random = new System.Random ();
		public static int Range (int min, int max) => random.Next (min, max);
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	public class HideInInspector : Attribute { }

	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute (float height) { }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	/// <summary>
	/// No navigation mesh: each frame the agent moves its object straight at the destination until it is
	/// within stoppingDistance.
	/// </summary>
	public class NavMeshAgent : MonoBehaviour
	{
		public float speed = 3.5f, stoppingDistance;
		Vector3? destination;

		public void SetDestination (Vector3 target) => destination = target;

		void Update ()
		{
			if (destination is Vector3 d && Vector3.Distance (transform.position, d) > stoppingDistance)
				transform.position = Vector3.MoveTowards (transform.position, d, speed * Time.deltaTime);
		}
	}

	public class Camera : Component
	{
		public static Camera main => GameObject.FindWithTag ("MainCamera")?.GetComponent<Camera> ();
		/// <summary>
		/// The screen point is ignored and the ray runs along the camera's forward, unlike Unity,
		/// which casts through that point.
		/// </summary>
		public Ray ScreenPointToRay (Vector3 position) => new Ray { origin = transform.position, direction = transform.forward };
	}

	public struct Ray
	{
		public Vector3 origin, direction;
	}

	// No physics engine: a ray hits nothing.
	public static class Physics
	{
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			return false;
		}

		public static bool Raycast (Ray ray, out RaycastHit hitInfo) => Raycast (ray.origin, ray.direction, out hitInfo, Mathf.Infinity);
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public class Collider : Component { }

	public class Animator : Component
	{
		// made at the first SetBool, so a prefab's copies don't share one
		Dictionary<string, bool> bools;
		public void SetBool (string name, bool value) => (bools ??= new Dictionary<string, bool> ()) [name] = value;
		public bool GetBool (string name) => bools?.GetValueOrDefault (name) == true;
	}

	public class Animation : Component
	{
		string playing;
		public bool isPlaying => playing is not null;
		public bool IsPlaying (string name) => playing == name;
		public void Play (string animation) => playing = animation;
		/// <summary>
		/// Switches at once and ignores fadeLength, where Unity blends over that time.
		/// </summary>
		public void CrossFade (string animation, float fadeLength) => playing = animation;
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, even with no clip, where Unity's turns false when the
		/// clip ends.
		/// </summary>
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	namespace UI
	{
		public class Text : Component
		{
			public string text;
		}

		public class Slider : Component
		{
			public float maxValue, value;
		}
	}
}
