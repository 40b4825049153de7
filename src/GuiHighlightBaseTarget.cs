using Amplitude.Unity.Gui;

/// <summary>
/// A GUI element that the tutorial may highlight.
/// </summary>
public class GuiHighlightBaseTarget : GuiBehaviour {
}
