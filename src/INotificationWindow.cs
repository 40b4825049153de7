using Amplitude.Unity.Gui;

/// <summary>
/// A window that shows a notification of the player's.
/// </summary>
public interface INotificationWindow {
	AgeTransform AgeTransform { get; }

	bool Visible { get; }

	bool Showing { get; }

	bool Hiding { get; }
}
