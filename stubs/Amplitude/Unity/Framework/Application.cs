// Stand-in for the framework's Application: the user's preferences.
namespace Amplitude.Unity.Framework {
	public static class Application {
		public static readonly Preferences Preferences = new Preferences();
	}
}
