// Stand-in for the framework's SessionMode.
namespace Amplitude.Unity.Session {
	public enum SessionMode {
		Default,
		Single,
		Standalone,
	}
}
