using System.Xml.Serialization;
using Amplitude.Unity.Gui;

/// <summary>
/// The GUI element of a resource improvement: the text of the resources that it gives, which may
/// hold, at {0}, the symbol of the population that the colony gives up first.
/// </summary>
public class StarSystemResourceImprovementGuiElement : GuiElement {
	[XmlAttribute]
	public string ResourcesDescription { get; set; }

	[XmlAttribute]
	public bool HasVariablePopulationSymbol { get; set; }
}
