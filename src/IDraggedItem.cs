using Amplitude.Unity.Gui;

/// <summary>
/// What follows the cursor while the player drags: its layout node.
/// </summary>
public interface IDraggedItem {
	AgeTransform AgeTransform { get; }
}
