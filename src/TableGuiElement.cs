using System.Xml.Serialization;
using Amplitude.Unity.Gui;

/// <summary>
/// The GUI element of a table: its columns, the names of the properties of its lines' data that they
/// show, separated by spaces.
/// </summary>
public class TableGuiElement : GuiElement {
	[XmlAttribute("Columns")]
	public string Columns { get; set; }
}
