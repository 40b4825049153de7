using Amplitude.Unity.Gui;

/// <summary>
/// The window where the player changes the empire's deck of battle plans; the deck of this game
/// does not change, so it shows nothing more than the window.
/// </summary>
public class PlayCardDeckModalWindow : GuiModalWindow {
}
