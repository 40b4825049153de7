// Stand-in for the framework's SynchronizationState.
namespace Amplitude.Unity.Session {
	public enum SynchronizationState {
		Unset,
		ChecksumMismatch,
		ChecksumMismatchCoolingOffPeriod,
		Rematch,
	}
}
