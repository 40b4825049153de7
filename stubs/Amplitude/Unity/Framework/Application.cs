// Stand-in for the framework's Application: the user's preferences, and the settings that the
// player's choices keep, by path.
namespace Amplitude.Unity.Framework {
	public static class Application {
		public static readonly Preferences Preferences = new Preferences();

		public static readonly Runtime.Registry Registry = new Runtime.Registry();
	}
}
