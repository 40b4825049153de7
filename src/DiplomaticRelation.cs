/// <summary>
/// The relation of an empire toward another, in one state. Its simulation object holds what the
/// empire's diplomacy toward the other changes, such as the turns before it may place time bubbles.
/// Its state gives it its abilities.
/// </summary>
public class DiplomaticRelation : Amplitude.Unity.Simulation.SimulationObjectWrapper {
	public DiplomaticRelation(Empire ownerEmpire, Empire otherEmpire, DiplomaticRelationState state) : base("DiplomaticRelation#" + ownerEmpire.Index + "#" + otherEmpire.Index) {
		this.OtherEmpire = otherEmpire;
		this.State = state;
	}

	public Empire OtherEmpire { get; private set; }

	public DiplomaticRelationState State { get; set; }

	public bool TryFindDiplomaticAbility(Amplitude.StaticString abilityName, out DiplomaticAbility diplomaticAbility) {
		diplomaticAbility = this.State != null && this.State.HasAbility(abilityName) ? new DiplomaticAbility(Amplitude.Unity.Framework.Databases.GetDatabase<DiplomaticAbilityDefinition>().GetValue(abilityName)) : null;
		return diplomaticAbility != null;
	}
}
