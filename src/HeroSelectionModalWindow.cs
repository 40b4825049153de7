using Amplitude.Unity.Gui;

/// <summary>
/// The window where the player picks a hero for a garrison: it keeps the garrison, and the delegate
/// that takes the hero. No hero leads a fleet in this game, so the military screen never opens it.
/// </summary>
public class HeroSelectionModalWindow : GuiModalWindow {
	public SelectionDelegate Delegate;

	public Garrison Assignation;

	public delegate void SelectionDelegate(Hero hero);
}
