using System.Xml.Serialization;
using Amplitude.Unity.Gui;

/// <summary>
/// What the GUI shows of an empire's action: also the question, if any, that the player confirms
/// before taking it.
/// </summary>
public class EmpireActionGuiElement : GuiElement {
	[XmlAttribute]
	public string ConfirmationMessage { get; set; }
}
