using System.Xml.Serialization;

/// <summary>
/// A step of a quest definition: the turns that it lasts, and the quest effect that it starts, if
/// any, on the entity that a variable of the quest holds; its objective sets, and the choice between
/// them that waits for the player (the step lasts its turns once the choice is made).
/// </summary>
public class QuestStepDefinition {
	[XmlElement("ObjectiveSet")]
	public QuestObjectiveSetDefinition[] ObjectiveSets { get; set; }

	[XmlElement("Choice")]
	public QuestStepChoiceDefinition Choice { get; set; }

	[XmlAttribute]
	public string Name { get; set; }

	[XmlAttribute]
	public int Turns { get; set; }

	[XmlAttribute]
	public string Effect { get; set; }

	[XmlAttribute]
	public string EffectTargetVarName { get; set; }
}
