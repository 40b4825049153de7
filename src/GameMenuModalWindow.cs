using Amplitude.Unity.Gui;

/// <summary>
/// The game's menu, which the end turn window's menu button opens; its entries are not in this
/// code.
/// </summary>
public class GameMenuModalWindow : GuiModalWindow {
}
