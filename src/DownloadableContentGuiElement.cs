/// <summary>
/// What the GUI shows of a downloadable content: its lore and what it holds.
/// </summary>
public class DownloadableContentGuiElement : ContentGuiElement {
}
