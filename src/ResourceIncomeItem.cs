using Amplitude;

/// <summary>
/// An amount of a resource that an income brings each turn.
/// </summary>
public class ResourceIncomeItem {
	public ResourceIncomeItem(StaticString resourceDefinitionName, float amount) {
		this.ResourceDefinitionName = resourceDefinitionName;
		this.Amount = amount;
	}

	public StaticString ResourceDefinitionName { get; private set; }

	public float Amount { get; set; }
}
