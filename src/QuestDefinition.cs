using System.Xml.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// A quest from the quest datatable: its category, the trigger that starts it for an empire at the
/// beginning of a turn (a condition on the empire; a minor faction's quest has none, and starts
/// when an empire asks the faction for it), its steps, the droplist of its reward, and whether the
/// GUI hides it while it waits for no choice.
/// </summary>
public class QuestDefinition : DatatableElement {
	public const string CategoryNarrativeEvent = "NarrativeEvent";
	public const string CategoryMetaplot = "Metaplot";
	public const string CategoryMinorFaction = "MinorFaction";

	[XmlAttribute]
	public string Category { get; set; }

	[XmlAttribute]
	public string Reward { get; set; }

	[XmlAttribute]
	public bool Hidden { get; set; }

	[XmlElement("Trigger")]
	public InterpreterPrerequisite Trigger { get; set; }

	[XmlElement("Step")]
	public QuestStepDefinition[] Steps { get; set; }

	public QuestStepDefinition GetStepDefinitionByName(string name) {
		return System.Array.Find(this.Steps, step => step.Name == name);
	}
}
