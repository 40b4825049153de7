using System.Xml.Serialization;

/// <summary>
/// One of the objective sets of a quest step: its title, and the droplist that it drops as it
/// starts.
/// </summary>
public class QuestObjectiveSetDefinition {
	[XmlAttribute]
	public string Title { get; set; }

	[XmlAttribute]
	public string Reward { get; set; }
}
