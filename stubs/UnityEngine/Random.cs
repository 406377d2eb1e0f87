// Stand-in for Unity's Random: a seedable generator with a fixed default seed, so a run repeats.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static int s_seed = 1;
		static System.Random s_rng = new System.Random(1);

		public static int seed { get { return s_seed; } set { s_seed = value; s_rng = new System.Random(value); } }
		// In [0, 1], both ends included.
		public static float value { get { return (float)(s_rng.Next(0, 16777217) / 16777216.0); } }
		// Float range: min and max both included.
		public static float Range(float min, float max) { return min + (max - min) * value; }
		// Int range: min included, max excluded (also when max is below min); an empty range gives min.
		public static int Range(int min, int max)
		{
			if (max == min) return min;
			return max > min ? s_rng.Next(min, max) : min - s_rng.Next(0, min - max);
		}
	}
}
