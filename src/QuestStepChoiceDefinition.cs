using System.Xml.Serialization;

/// <summary>
/// The choice of a quest step between its objective sets.
/// </summary>
public class QuestStepChoiceDefinition {
	[XmlElement("ChoiceItem")]
	public QuestStepChoiceItemDefinition[] ChoiceItems { get; set; }
}
