// Plain stand-in for the Unity engine (not Unity's code): time, input, screen, application and log,
// read from what the host (Host.cs) sets.
using System;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, LinuxPlayer
	}

	public sealed class Time
	{
		/// <summary>Seconds since start, 0.02 a frame.</summary>
		public static float time { get { return Host.frame * Host.FrameTime; } }
		public static float deltaTime { get { return Host.FrameTime; } }
	}

	public sealed class Input
	{
		public static string[] GetJoystickNames()
		{
			return Host.Joysticks.ToArray();
		}

		public static bool GetKeyDown(string name)
		{
			return Host.Keys.Contains(name);
		}

		public static bool anyKey { get { return Host.Keys.Any(); } }
	}

	public sealed class Application
	{
		/// <summary>This machine's; a test may set it.</summary>
		public static RuntimePlatform platform = ThisMachine();
		public static string loadedLevelName { get; internal set; }

		internal static RuntimePlatform ThisMachine()
		{
			return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
		}

		/// <summary>The scene loads at the end of this frame.</summary>
		public static void LoadLevel(string name)
		{
			Host.pendingLevel = name;
		}
	}

	public sealed class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static bool lockCursor;
	}

	public sealed class Debug
	{
		public static void Log(object message)
		{
			if (Host.Log != null)
				Host.Log(message == null ? "Null" : message.ToString());
		}
	}
}
