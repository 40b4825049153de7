using System.Xml.Serialization;

/// <summary>
/// A step of a quest definition: the turns that it lasts, and the quest effect that it starts, if
/// any, on the entity that a variable of the quest holds.
/// </summary>
public class QuestStepDefinition {
	[XmlAttribute]
	public string Name { get; set; }

	[XmlAttribute]
	public int Turns { get; set; }

	[XmlAttribute]
	public string Effect { get; set; }

	[XmlAttribute]
	public string EffectTargetVarName { get; set; }
}
