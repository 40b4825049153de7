using System.Xml.Serialization;
using Amplitude.Unity.Simulation;

/// <summary>
/// An item of a quest step's choice: the objective set that it chooses, available to an empire
/// when its condition holds (or always, without one).
/// </summary>
public class QuestStepChoiceItemDefinition {
	[XmlAttribute]
	public int ObjectiveSetIndex { get; set; }

	[XmlElement("Condition")]
	public InterpreterPrerequisite Condition { get; set; }
}
