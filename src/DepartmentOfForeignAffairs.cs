using System;
using System.Collections.Generic;
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// The department that holds an empire's diplomatic relation with every other empire of the game.
/// The relations start in cold war; an order changes the state of a relation on both sides.
/// Each diplomatic ability that the change gives or takes is told of.
/// </summary>
public class DepartmentOfForeignAffairs : Agency {
	private readonly Dictionary<int, DiplomaticRelation> diplomaticRelations = new Dictionary<int, DiplomaticRelation>();

	public DepartmentOfForeignAffairs(Empire empire) : base(empire) {
	}

	public event EventHandler<DiplomaticRelationStateChangeEventArgs> DiplomaticRelationStateChange;

	public event EventHandler<DiplomaticAbilityChangeEventArgs> OnDiplomaticAbilityChanged;

	public static bool HasDiplomaticAbility(Empire empire, Empire otherEmpire, StaticString abilityName) {
		DepartmentOfForeignAffairs departmentOfForeignAffairs = empire.GetAgency<DepartmentOfForeignAffairs>();
		DiplomaticRelation diplomaticRelation = departmentOfForeignAffairs != null ? departmentOfForeignAffairs.GetDiplomaticRelation(otherEmpire) : null;
		return diplomaticRelation != null && diplomaticRelation.State != null && diplomaticRelation.State.HasAbility(abilityName);
	}

	/// <summary>Starts a relation in cold war with each other empire of the game.</summary>
	public void CreateDiplomaticRelations(Empire[] empires) {
		DiplomaticRelationState coldWar = Databases.GetDatabase<DiplomaticRelationState>().GetValue(DiplomaticRelationState.Names.Major.ColdWar);
		foreach (Empire otherEmpire in empires) {
			if (otherEmpire != this.Empire) {
				this.diplomaticRelations[otherEmpire.Index] = new DiplomaticRelation(this.Empire, otherEmpire, coldWar);
			}
		}
	}

	public DiplomaticRelation GetDiplomaticRelation(Empire otherEmpire) {
		return this.GetDiplomaticRelation(otherEmpire.Index);
	}

	public DiplomaticRelation GetDiplomaticRelation(int otherEmpireIndex) {
		DiplomaticRelation diplomaticRelation;
		this.diplomaticRelations.TryGetValue(otherEmpireIndex, out diplomaticRelation);
		return diplomaticRelation;
	}

	/// <summary>The simulation of the empire's diplomacy toward the other: its relation's.</summary>
	public SimulationObjectWrapper GetDiplomaticEmpireSimulationObject(int otherEmpireIndex) {
		return this.GetDiplomaticRelation(otherEmpireIndex);
	}

	public bool Execute(OrderChangeDiplomaticRelationState order) {
		DiplomaticRelation diplomaticRelation = this.GetDiplomaticRelation(order.OtherEmpireIndex);
		DiplomaticRelationState state;
		if (diplomaticRelation == null || !Databases.GetDatabase<DiplomaticRelationState>().TryGetValue(order.DiplomaticRelationStateName, out state)) {
			return false;
		}
		this.SetDiplomaticRelationState(diplomaticRelation, state, order.Silent);
		DepartmentOfForeignAffairs otherDepartment = diplomaticRelation.OtherEmpire.GetAgency<DepartmentOfForeignAffairs>();
		otherDepartment.SetDiplomaticRelationState(otherDepartment.GetDiplomaticRelation(this.Empire), state, order.Silent);
		return true;
	}

	private void SetDiplomaticRelationState(DiplomaticRelation diplomaticRelation, DiplomaticRelationState state, bool silent) {
		DiplomaticRelationState previousState = diplomaticRelation.State;
		diplomaticRelation.State = state;
		if (!silent && previousState != state && this.DiplomaticRelationStateChange != null) {
			this.DiplomaticRelationStateChange(this, new DiplomaticRelationStateChangeEventArgs(this.Empire, diplomaticRelation.OtherEmpire, previousState, state));
		}
		foreach (DiplomaticAbilityDefinition ability in Databases.GetDatabase<DiplomaticAbilityDefinition>()) {
			if (this.OnDiplomaticAbilityChanged != null && previousState.HasAbility(ability.Name) != state.HasAbility(ability.Name)) {
				this.OnDiplomaticAbilityChanged(this, new DiplomaticAbilityChangeEventArgs(ability));
			}
		}
	}
}
