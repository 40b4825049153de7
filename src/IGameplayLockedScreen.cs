/// <summary>
/// A screen that the empire's gameplay must unlock, and why it has not.
/// </summary>
public interface IGameplayLockedScreen {
	bool IsAccessible { get; }

	FailureInfo InaccessibilityFailureInfo { get; }
}
