/// <summary>
/// The relation of an empire toward another, in one state. Its simulation object holds what the
/// empire's diplomacy toward the other changes, such as the turns before it may place time bubbles.
/// </summary>
public class DiplomaticRelation : Amplitude.Unity.Simulation.SimulationObjectWrapper {
	public DiplomaticRelation(Empire ownerEmpire, Empire otherEmpire, DiplomaticRelationState state) : base("DiplomaticRelation#" + ownerEmpire.Index + "#" + otherEmpire.Index) {
		this.OwnerEmpire = ownerEmpire;
		this.OtherEmpire = otherEmpire;
		this.State = state;
	}

	public Empire OwnerEmpire { get; private set; }

	public Empire OtherEmpire { get; private set; }

	public DiplomaticRelationState State { get; set; }
}
