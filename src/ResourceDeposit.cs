/// <summary>
/// A resource deposit of a planet, by its index on the planet.
/// </summary>
public class ResourceDeposit {
	public ResourceDeposit(int index, ResourceDepositDefinition definition) {
		this.Index = index;
		this.Definition = definition;
	}

	public int Index { get; private set; }

	public ResourceDepositDefinition Definition { get; private set; }
}
