// Part of the Unity stand-in: Time, Random and Debug.
using System;

namespace UnityEngine {

	/// <summary>Game time: moves only with the host's frames.</summary>
	public static class Time {
		public static float time { get { return (float)Host.time; } }
		public static float deltaTime { get; internal set; }
	}

	/// <summary>Unity's random numbers: int Range excludes max, float Range includes it; seedable.</summary>
	public static class Random {
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	/// <summary>Writes to standard output.</summary>
	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}
}
