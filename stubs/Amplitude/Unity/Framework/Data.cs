// Stand-in for the framework's Data log category.
namespace Amplitude.Unity.Framework {
	public static class Data {
		public static void LogWarning(string format, params object[] args) {
			Diagnostics.LogWarning("[Data] " + format, args);
		}
	}
}
