// Stand-in for Unity's engine (UnityEngine): Debug (silent), Random (seedable by the host),
// Input (pointer fed by the host), Screen (size settable by the host), Camera (projection from
// its transform), and the sound, particle and texture objects (no output: state only).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log (object message) { }
	}

	public static class Random
	{
		static System.Random rng = new System.Random ();
		public static void InitState (int seed) { rng = new System.Random (seed); }
		// [0,1): Unity's can be 1.0, which some callers would index out of range with.
		public static float value { get { return rng.Next (1 << 24) / (float)(1 << 24); } }
		public static float Range (float min, float max) { return min + (max - min) * value; }
		public static Vector2 insideUnitCircle {
			get {
				double a = 2 * Math.PI * value, r = Math.Sqrt (value);
				return new Vector2 ((float)(r * Math.Cos (a)), (float)(r * Math.Sin (a)));
			}
		}
	}

	public static class Input
	{
		static bool held, down, up;
		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton (int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown (int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp (int button) { return button == 0 && up; }

		// Host API: the pointer for the coming frame.
		public static void SetPointer (Vector3 screenPosition, bool pressed)
		{
			mousePosition = screenPosition;
			down = pressed && !held;
			up = !pressed && held;
			held = pressed;
		}

		internal static void EndFrame () { down = up = false; }

		internal static void Reset () { held = down = up = false; mousePosition = Vector3.zero; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public sealed class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5, fieldOfView = 60;
		// The first enabled camera of an active object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (GameObject g in EngineHost.objects)
					if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera> () is Camera c && c.enabled) return c;
				return null;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// Through the pixel: perspective rays leave the camera, orthographic ones run along its +Z.
		public Ray ScreenPointToRay (Vector3 pos)
		{
			Transform t = transform;
			float nx = pos.x / Screen.width * 2 - 1, ny = pos.y / Screen.height * 2 - 1;
			if (orthographic)
				return new Ray (t.TransformPoint (new Vector3 (nx * orthographicSize * aspect, ny * orthographicSize, 0)), t.rotation * Vector3.forward);
			float h = (float)Math.Tan (fieldOfView * Mathf.Deg2Rad / 2);
			return new Ray (t.position, t.rotation * new Vector3 (nx * h * aspect, ny * h, 1));
		}
	}

	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	// Plays for duration seconds of game time.
	public sealed class ParticleSystem : Component
	{
		public float duration = 1;
		[NonSerialized] float end = -1;
		public void Play () { end = Time.time + duration; }
		public bool IsAlive (bool withChildren)
		{
			if (Time.time < end) return true;
			if (withChildren)
				foreach (Transform k in transform.kids) {
					ParticleSystem p = k.GetComponent<ParticleSystem> ();
					if (p != null && p.IsAlive (true)) return true;
				}
			return false;
		}
	}

	public class RenderTexture : Object
	{
		public int width, height;
		public RenderTexture (int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture GetTemporary (int width, int height) { return new RenderTexture (width, height, 0); }
		public static void ReleaseTemporary (RenderTexture temp) { DestroyImmediate (temp); }
	}
}
