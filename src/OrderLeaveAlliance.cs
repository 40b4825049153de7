using Amplitude;
using Amplitude.Unity.Game.Orders;

/// <summary>
/// Empires leave their alliance, taking, if asked, a relation state (told of or silently) with the
/// members that stay; the alliance repository executes it.
/// </summary>
public class OrderLeaveAlliance : Order {
	public OrderLeaveAlliance(bool changeDiplomaticRelationState, bool silent, StaticString diplomaticRelationStateName, int[] empireIndexes) {
		this.ChangeDiplomaticRelationState = changeDiplomaticRelationState;
		this.Silent = silent;
		this.DiplomaticRelationStateName = diplomaticRelationStateName;
		this.EmpireIndexes = empireIndexes;
	}

	public bool ChangeDiplomaticRelationState { get; private set; }

	public bool Silent { get; private set; }

	public StaticString DiplomaticRelationStateName { get; private set; }

	public int[] EmpireIndexes { get; private set; }
}
