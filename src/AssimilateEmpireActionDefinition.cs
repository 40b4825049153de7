using System.Xml.Serialization;

/// <summary>
/// The definition of the action by which an empire assimilates a minor faction: the descriptor that
/// the empire takes.
/// </summary>
public class AssimilateEmpireActionDefinition : EmpireDiplomaticActionDynamicCostDefinition {
	[XmlAttribute]
	public string AssimilationDescriptor { get; set; }
}
