using Amplitude.Serialization;

/// <summary>
/// A step that a quest has begun, with the turn at which it began.
/// </summary>
public class QuestStep : ISerializable {
	public QuestStep(string name, int beginTurn) {
		this.Name = name;
		this.BeginTurn = beginTurn;
	}

	private QuestStep() {
	}

	public string Name { get; private set; }

	public int BeginTurn { get; private set; }

	public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
	}

	public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		this.Name = serializer.SerializeElement<string>("Name", this.Name);
		this.BeginTurn = serializer.SerializeElement<int>("BeginTurn", this.BeginTurn);
	}
}
