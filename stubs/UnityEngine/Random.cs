// Stand-in for the Unity engine (UnityEngine), which cannot be had here: the maths types the game's scripts use.

namespace UnityEngine
{
	/// <summary>
	/// Unity's random numbers, driven by one System.Random that setting seed replaces.
	/// </summary>
	public sealed class Random
	{
		private const int kSteps = 0x1000000;

		private static int s_seed = System.Environment.TickCount;
		private static System.Random s_random = new System.Random(s_seed);

		public static int seed
		{
			get
			{
				return s_seed;
			}
			set
			{
				s_seed = value;
				s_random = new System.Random(value);
			}
		}

		/// <summary>A random number in [0, 1], both ends included.</summary>
		public static float value
		{
			get
			{
				return s_random.Next(0, kSteps + 1) / (float)kSteps;
			}
		}

		/// <summary>A random point inside a circle of radius 1.</summary>
		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = s_random.NextDouble() * 2.0 * System.Math.PI;
				double radius = System.Math.Sqrt(s_random.NextDouble());
				return new Vector2((float)(radius * System.Math.Cos(angle)), (float)(radius * System.Math.Sin(angle)));
			}
		}

		/// <summary>A random float in [min, max], both ends included.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		/// <summary>A random int in [min, max): max is excluded; min when max is not above min.</summary>
		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return s_random.Next(min, max);
		}
	}
}
