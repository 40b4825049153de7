// Stand-in for the framework's Preferences: the modding tools are off unless turned on.
namespace Amplitude.Unity.Framework {
	public class Preferences {
		public bool EnableModdingTools { get; set; }
	}
}
