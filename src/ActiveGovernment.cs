/// <summary>
/// The government that rules an empire, of its definition.
/// </summary>
public class ActiveGovernment {
	public ActiveGovernment(GovernmentDefinition definition) {
		this.Definition = definition;
	}

	public GovernmentDefinition Definition { get; private set; }
}
