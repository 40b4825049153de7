// Stand-in for the framework's Network log category.
namespace Amplitude.Unity.Framework {
	public static class Network {
		public static void LogWarning(string format, params object[] args) {
			Diagnostics.LogWarning("[Network] " + format, args);
		}
	}
}
