// Stand-in for the engine's UnityEngine.Random: a seedable generator; the integer Range excludes
// its upper bound.
namespace UnityEngine {
	public static class Random {
		private static System.Random generator = new System.Random();

		public static void InitState(int seed) {
			Random.generator = new System.Random(seed);
		}

		public static int Range(int min, int max) {
			return max <= min ? min : Random.generator.Next(min, max);
		}
	}
}
