using Amplitude;
using Amplitude.Unity.Game.Orders;

/// <summary>
/// An empire adds an amount of a resource to its stock, or takes it when negative; its department
/// of the treasury executes it.
/// </summary>
public class OrderTransferResource : Order {
	public OrderTransferResource(int empireIndex, StaticString resourceName, float amount) {
		this.EmpireIndex = empireIndex;
		this.ResourceName = resourceName;
		this.Amount = amount;
	}

	public StaticString ResourceName { get; private set; }

	public float Amount { get; private set; }
}
