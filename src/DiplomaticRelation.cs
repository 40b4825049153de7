/// <summary>
/// The relation of an empire toward another, in one state.
/// </summary>
public class DiplomaticRelation {
	public DiplomaticRelation(Empire ownerEmpire, Empire otherEmpire, DiplomaticRelationState state) {
		this.OwnerEmpire = ownerEmpire;
		this.OtherEmpire = otherEmpire;
		this.State = state;
	}

	public Empire OwnerEmpire { get; private set; }

	public Empire OtherEmpire { get; private set; }

	public DiplomaticRelationState State { get; set; }
}
