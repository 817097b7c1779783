// Stands in for the Unity engine: Random.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random _rng = new System.Random();

		// Upper bound excluded; an empty range gives min.
		public static int Range(int min, int max) { return max <= min ? min : _rng.Next(min, max); }
		// Both bounds included.
		public static float Range(float min, float max) { return min + (float)_rng.NextDouble() * (max - min); }
	}
}
