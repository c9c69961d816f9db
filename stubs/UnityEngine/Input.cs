// Part of the Unity stand-in: Input, Touch, KeyCode, Screen and Handheld (devices). The setters marked "host API" are
// NOT Unity's surface: the host or a test sets the device state with them.
using System.Collections.Generic;

namespace UnityEngine {

	public struct Touch {
		public Vector2 position { get; set; }
	}

	public enum KeyCode {
		None = 0, Return = 13, Escape = 27, KeypadEnter = 271,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, Menu = 319
	}

	public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }

	/// <summary>Device input as the host set it; a key press counts for one frame.</summary>
	public static class Input {
		static bool mouse;
		static Vector3 mousePos;
		static Touch[] touches = new Touch[0];
		static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return mousePos; } }
		public static bool GetMouseButton(int button) { return button == 0 && mouse; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static Vector3 acceleration { get; private set; }
		public static DeviceOrientation deviceOrientation { get; private set; }

		// --- host API ---
		public static void SetMouse(bool pressed, Vector3 screenPos) { mouse = pressed; mousePos = screenPos; }
		public static void SetTouches(params Touch[] t) { touches = t ?? new Touch[0]; }
		/// <summary>GetKeyDown is true for the key during the next frame.</summary>
		public static void PressKey(KeyCode key) { pendingKeys.Add(key); }
		public static void SetAcceleration(Vector3 a) { acceleration = a; }
		public static void SetDeviceOrientation(DeviceOrientation o) { deviceOrientation = o; }

		internal static void NextFrame() {
			keysDown = pendingKeys;
			pendingKeys = new HashSet<KeyCode>();
		}

		internal static void Clear() {
			mouse = false;
			mousePos = Vector3.zero;
			touches = new Touch[0];
			pendingKeys.Clear();
			keysDown.Clear();
			acceleration = Vector3.zero;
			deviceOrientation = DeviceOrientation.Unknown;
		}
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>The screen: 768 x 1024 unless the host sets another resolution.</summary>
	public static class Screen {
		public static int width { get; private set; } = 768;
		public static int height { get; private set; } = 1024;
		public static ScreenOrientation orientation { get; private set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		/// <summary>Also the host's way to turn the device: the orientation follows the shape.</summary>
		public static void SetResolution(int width, int height, bool fullscreen = true) {
			Screen.width = width;
			Screen.height = height;
			orientation = width > height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
		}
	}

	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
	public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

	public static class Handheld {
		/// <summary>Logs what it would play.</summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) {
			Debug.Log("PlayFullScreenMovie: " + path);
			return true;
		}
	}
}
