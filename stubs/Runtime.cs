// Stand-in for Unity's runtime services (UnityEngine): Time, Input, Screen, Application, Debug, KeyCode.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1;
		public static float realtimeSinceStartup;
	}

	public enum KeyCode { None, Escape }

	// The host sets each frame's input; what is pressed lasts one frame.
	public static class Input
	{
		static HashSet<string> s_Down = new HashSet<string>();
		static HashSet<string> s_Held = new HashSet<string>();
		static HashSet<string> s_Holding = new HashSet<string>();
		static Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;

		public static void Press(string name) { s_Down.Add(name); s_Held.Add(name); }
		public static void Hold(string name, bool on) { if (on) { if (s_Holding.Add(name)) Press(name); } else s_Holding.Remove(name); }
		public static void SetAxis(string name, float v) { s_Axes[name] = v; }
		internal static void Reset()
		{
			s_Holding.Clear();
			s_Axes.Clear();
			EndFrame();
		}
		internal static void EndFrame()
		{
			s_Down.Clear();
			s_Held.Clear();
			s_Held.UnionWith(s_Holding);
		}

		public static bool GetButton(string name) { return s_Held.Contains(name); }
		public static bool GetButtonDown(string name) { return s_Down.Contains(name); }
		public static bool GetKey(string name) { return s_Held.Contains(name); }
		public static bool GetKeyDown(string name) { return s_Down.Contains(name); }
		public static bool GetKey(KeyCode k) { return GetKey(k.ToString().ToLower()); }
		public static bool GetKeyDown(KeyCode k) { return GetKeyDown(k.ToString().ToLower()); }
		/// <summary>
		/// An axis that was never set reads 0 here, whereas Unity reports an axis missing from its
		/// input settings as an error.
		/// </summary>
		public static float GetAxis(string name) { float v; return s_Axes.TryGetValue(name, out v) ? v : 0; }
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static bool showCursor;
	}

	public static class Application
	{
		public static int loadedLevel;
		/// <summary>
		/// Always true here, whereas a built Unity player gives false.
		/// </summary>
		public static bool isEditor = true;
		public static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
	}

	public static class Debug
	{
		public static bool m_Quiet;
		public static void Log(object o) { if (!m_Quiet) Console.WriteLine(o); }
	}
}
