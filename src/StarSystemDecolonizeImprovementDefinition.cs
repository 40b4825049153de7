using System.Xml.Serialization;

/// <summary>
/// The improvement that gives a colony up: the resources that each of its population units gives
/// back.
/// </summary>
public class StarSystemDecolonizeImprovementDefinition : StarSystemImprovementDefinition {
	[XmlElement("Refund")]
	public EntityActionCost[] RefundsPerPopulation { get; set; }
}
