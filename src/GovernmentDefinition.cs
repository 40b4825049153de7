using System.Xml.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// A government, from the government datatable: the title of its leader (a format of the leader's
/// name), and the turns between its elections (none when 0).
/// </summary>
public class GovernmentDefinition : DatatableElement {
	[XmlAttribute]
	public string LeaderFormat { get; set; }

	[XmlAttribute]
	public int ElectionPeriod { get; set; }
}
