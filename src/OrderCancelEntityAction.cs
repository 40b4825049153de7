using Amplitude.Unity.Game.Orders;

/// <summary>
/// An empire asks that one of its running entity actions end; its department of labour ends it.
/// </summary>
public class OrderCancelEntityAction : Order {
	public OrderCancelEntityAction(int empireIndex, ulong entityActionID) {
		this.EmpireIndex = empireIndex;
		this.EntityActionID = entityActionID;
	}

	public ulong EntityActionID { get; private set; }
}
