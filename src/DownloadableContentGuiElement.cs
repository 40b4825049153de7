using System.Xml.Serialization;
using Amplitude.Unity.Gui;

/// <summary>
/// What the GUI shows of a downloadable content: its lore and what it holds.
/// </summary>
public class DownloadableContentGuiElement : GuiElement {
	[XmlAttribute("LoreDescription")]
	public string LoreDescription { get; set; }

	[XmlAttribute("ContentDescription")]
	public string ContentDescription { get; set; }
}
