// Stand-in for the framework's Data log category.
namespace Amplitude.Unity.Framework {
	public static class Data {
		public static void LogError(string format, params object[] args) {
			Diagnostics.LogError("[Data] " + format, args);
		}

		public static void Assert(bool condition, string format, params object[] args) {
			Diagnostics.Assert(condition, "[Data] " + format, args);
		}

		public static void LogWarning(string format, params object[] args) {
			Diagnostics.LogWarning("[Data] " + format, args);
		}
	}
}
