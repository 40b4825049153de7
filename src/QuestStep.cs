using System.Linq;
using Amplitude.Serialization;

/// <summary>
/// A step that a quest has begun, with the turn at which it began, its objective sets, and the
/// choice between them: which are available, which the player prepared, and which is chosen (a
/// choice of one available item is forced, and made at once).
/// </summary>
public class QuestStep : ISerializable {
	public QuestStep(string name, int beginTurn) {
		this.Name = name;
		this.BeginTurn = beginTurn;
		this.ChosenObjectiveSetIndex = -1;
		this.PreparedObjectiveSetIndex = -1;
		this.ChoicesAvailability = new bool[0];
	}

	private QuestStep() {
	}

	public string Name { get; private set; }

	public int BeginTurn { get; private set; }

	public QuestObjectiveSet[] ObjectiveSets { get; private set; }

	public bool[] ChoicesAvailability { get; set; }

	public int AvailableChoiceCount {
		get { return this.ChoicesAvailability.Count(available => available); }
	}

	public bool ForcedChoice { get; set; }

	public int PreparedObjectiveSetIndex { get; set; }

	public int ChosenObjectiveSetIndex { get; set; }

	/// <summary>The objective set that the step follows: the chosen one, or its first.</summary>
	public QuestObjectiveSet GetOwnObjectiveSet() {
		return this.ObjectiveSets[this.ChosenObjectiveSetIndex >= 0 ? this.ChosenObjectiveSetIndex : 0];
	}

	public void Load(QuestStepDefinition definition) {
		this.ObjectiveSets = (definition.ObjectiveSets ?? new QuestObjectiveSetDefinition[] { new QuestObjectiveSetDefinition() }).Select((objectiveSet, index) => new QuestObjectiveSet(index, objectiveSet)).ToArray();
	}

	public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
	}

	public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		this.Name = serializer.SerializeElement<string>("Name", this.Name);
		this.BeginTurn = serializer.SerializeElement<int>("BeginTurn", this.BeginTurn);
		this.ChoicesAvailability = serializer.SerializeElement<bool[]>("ChoicesAvailability", this.ChoicesAvailability);
		this.ForcedChoice = serializer.SerializeElement<bool>("ForcedChoice", this.ForcedChoice);
		this.PreparedObjectiveSetIndex = serializer.SerializeElement<int>("PreparedObjectiveSetIndex", this.PreparedObjectiveSetIndex);
		this.ChosenObjectiveSetIndex = serializer.SerializeElement<int>("ChosenObjectiveSetIndex", this.ChosenObjectiveSetIndex);
	}
}
