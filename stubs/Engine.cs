// Stand-in for part of Unity 4's engine, not the engine: the frame loop that the host drives, with
// time, screen, input, camera, particles and the GUI calls, which are recorded as lines for the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>What the host calls: a fresh scene, and one frame of Unity's loop.</summary>
	public static class Engine
	{
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		internal static readonly List<Object> doomed = new List<Object>();

		public static void Reset()
		{
			GameObject.scene.Clear();
			started.Clear();
			doomed.Clear();
			Physics.ignored.Clear();
			Physics.touching.Clear();
			Input.Set();
			Input.Set(); // twice, so that no key was held in the frame before either
			Time.timeScale = 1;
			Screen.lockCursor = false;
			QualitySettings.currentLevel = QualityLevel.Fantastic;
			Random.source = new System.Random(1);
		}

		/// <summary>0.02 s times Time.timeScale: Awake and Start for new behaviours, FixedUpdate and a physics
		/// step unless paused, Update, the pending destroys, then the OnGUI pass.</summary>
		public static void Frame()
		{
			Time.deltaTime = 0.02f * Time.timeScale;
			var fresh = GameObject.All<MonoBehaviour>().Where(started.Add).ToList();
			Call(fresh, "Awake");
			Call(fresh, "Start");
			if (Time.timeScale > 0)
			{
				Call(Running(), "FixedUpdate");
				Physics.Step(Time.deltaTime);
			}
			Call(Running(), "Update");
			foreach (var o in doomed)
				o.Kill();
			doomed.Clear();
			GUI.calls.Clear();
			Call(Running(), "OnGUI");
			GUI.click = null;
		}

		static List<MonoBehaviour> Running() { return GameObject.All<MonoBehaviour>().Where(started.Contains).ToList(); }

		internal static void Send(GameObject g, string message, params object[] args) { Call(g.components.OfType<MonoBehaviour>().ToList(), message, args); }

		/// <summary>Calls the message method, public or private, on each; an exception is printed and the
		/// frame goes on, as in Unity's console.</summary>
		static void Call(List<MonoBehaviour> behaviours, string message, params object[] args)
		{
			foreach (var b in behaviours)
				try
				{
					b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
				}
				catch (TargetInvocationException e)
				{
					Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + b.GetType().Name + "." + message);
				}
		}
	}

	public static class Time
	{
		public static float deltaTime, timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
		public static bool lockCursor;
	}

	public enum QualityLevel { Fastest, Good, Fantastic }

	public static class QualitySettings
	{
		public static QualityLevel currentLevel = QualityLevel.Fantastic;
	}

	public enum KeyCode { None, A, D, E, F, M, Q, R, S, W, Z, Equals, Minus, LeftShift, Mouse0, Mouse1, Tab, Escape }

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = held;
		/// <summary>Axes bound to a negative and a positive key.</summary>
		public static readonly Dictionary<string, KeyCode[]> axes = new Dictionary<string, KeyCode[]>();
		/// <summary>Axes bound to mouse movement: the host sets each frame's movement.</summary>
		public static readonly Dictionary<string, float> mouseAxes = new Dictionary<string, float>();

		/// <summary>The keys held in the next frame.</summary>
		public static void Set(params KeyCode[] keys)
		{
			before = held;
			held = new HashSet<KeyCode>(keys);
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), name, true)); }
		public static bool GetButton(string axis) { return Array.Exists(axes[axis], GetKey); }
		public static bool GetButtonDown(string axis) { return Array.Exists(axes[axis], GetKeyDown); }

		public static float GetAxis(string axis)
		{
			float moved;
			return mouseAxes.TryGetValue(axis, out moved) ? moved : (GetKey(axes[axis][1]) ? 1 : 0) - (GetKey(axes[axis][0]) ? 1 : 0);
		}
	}

	/// <summary>A pinhole camera over Screen.width by Screen.height; screen z is the depth in front of it.</summary>
	public class Camera : Component
	{
		const float fieldOfView = 60;
		public static Camera main { get { return GameObject.All<Camera>().FirstOrDefault(); } }
		float focal { get { return Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(transform.position, transform.rotation * new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, focal));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(Screen.width / 2f + v.x / v.z * focal, Screen.height / 2f + v.y / v.z * focal, v.z);
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit, enabled;
		public int emitted;
		public void Emit() { emitted++; }
	}

	/// <summary>A blank placeholder with a name.</summary>
	public class Texture : Object { }

	/// <summary>Records each call of the frame's OnGUI pass as a line.</summary>
	public static class GUI
	{
		public static readonly List<string> calls = new List<string>();
		/// <summary>The label of the button that the host clicks in this frame.</summary>
		public static string click;

		static void Add(string call, Rect r, string text) { calls.Add(call + " " + r + " " + text); }
		public static void DrawTexture(Rect r, Texture image) { Add("DrawTexture", r, image?.name); }
		public static void Label(Rect r, string text) { Add("Label", r, text); }
		public static void Label(Rect r, Texture image) { Add("Label", r, image?.name); }
		public static void Box(Rect r, string text) { Add("Box", r, text); }
		public static void BeginGroup(Rect r) { Add("BeginGroup", r, ""); }
		public static void EndGroup() { calls.Add("EndGroup"); }

		/// <summary>True for the first button of the pass with the clicked label; a locked cursor reaches none.</summary>
		public static bool Button(Rect r, string text)
		{
			Add("Button", r, text);
			if (Screen.lockCursor || text != click)
				return false;
			click = null;
			return true;
		}

		public static string TextArea(Rect r, string text, int maxLength)
		{
			text = text.Substring(0, Math.Min(maxLength, text.Length));
			Add("TextArea", r, text.Replace("\n", "\\n"));
			return text;
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot) { GUI.calls.Add("RotateAroundPivot " + angle.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + " " + pivot); }
	}
}
