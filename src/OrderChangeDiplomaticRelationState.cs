using Amplitude;
using Amplitude.Unity.Game.Orders;

/// <summary>
/// An empire sets its relation with another to a state, such as war or peace; the relation changes
/// on both sides.
/// </summary>
public class OrderChangeDiplomaticRelationState : Order {
	public OrderChangeDiplomaticRelationState(int empireIndex, int otherEmpireIndex, StaticString diplomaticRelationStateName, bool silent) {
		this.EmpireIndex = empireIndex;
		this.OtherEmpireIndex = otherEmpireIndex;
		this.DiplomaticRelationStateName = diplomaticRelationStateName;
		this.Silent = silent;
	}

	public int OtherEmpireIndex { get; private set; }

	public StaticString DiplomaticRelationStateName { get; private set; }

	public bool Silent { get; private set; }
}
