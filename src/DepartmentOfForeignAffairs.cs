using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Amplitude;
using Amplitude.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// The department that holds an empire's diplomatic relation with every other empire of the game.
/// The relations start in cold war; an order changes the state of a relation on both sides.
/// Each diplomatic ability that the change gives or takes is told of, and a faction pact's as a change
/// of the empire's faction pacts.
/// It proposes and answers the empire's contextual diplomatic exchanges, and holds the contextual
/// diplomacy effects of the empire, which count down as each turn ends. Its save holds the
/// relations' states and the effects.
/// </summary>
public class DepartmentOfForeignAffairs : Agency, ISerializable, IGameStateUpdatable<GameClientState_Turn_Finished> {
	private readonly Dictionary<int, DiplomaticRelation> diplomaticRelations = new Dictionary<int, DiplomaticRelation>();

	public DepartmentOfForeignAffairs(Empire empire) : base(empire) {
		this.ActiveContextualDiplomacyEffects = new List<ActiveContextualDiplomacyEffect>();
	}

	public List<ActiveContextualDiplomacyEffect> ActiveContextualDiplomacyEffects { get; private set; }

	public event EventHandler<DiplomaticRelationStateChangeEventArgs> DiplomaticRelationStateChange;

	public event EventHandler<DiplomaticAbilityChangeEventArgs> OnDiplomaticAbilityChanged;

	public event CollectionChangeEventHandler FactionPactCollectionChanged;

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
				this.diplomaticRelations[otherEmpire.Index] = new MajorDiplomaticRelation(this.Empire, otherEmpire, coldWar);
			}
		}
		// The empire's own entry, in no state, is the contextual diplomacy's.
		this.diplomaticRelations[this.Empire.Index] = new MajorDiplomaticRelation(this.Empire, this.Empire, null);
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
		if (diplomaticRelation == null || diplomaticRelation.State == null || !Databases.GetDatabase<DiplomaticRelationState>().TryGetValue(order.DiplomaticRelationStateName, out state)) {
			return false;
		}
		this.SetDiplomaticRelationState(diplomaticRelation, state, order.Silent);
		DepartmentOfForeignAffairs otherDepartment = diplomaticRelation.OtherEmpire.GetAgency<DepartmentOfForeignAffairs>();
		otherDepartment.SetDiplomaticRelationState(otherDepartment.GetDiplomaticRelation(this.Empire), state, order.Silent);
		return true;
	}

	/// <summary>
	/// The empire proposes another a term that it may propose now: the term's condition holds, it is
	/// not cooling down, and no exchange of theirs opened with it runs. The term's dynamic effects are
	/// read on the other empire.
	/// </summary>
	public bool Execute(OrderStartContextualDiplomaticExchange order) {
		IContextualDiplomacyService contextualDiplomacyService = Services.GetService<IContextualDiplomacyService>();
		ContextualDiplomaticTermDefinition definition = Databases.GetDatabase<ContextualDiplomaticTermDefinition>().GetValue(order.TermName);
		Empire otherEmpire = Game.GetGame().Empires[order.OtherEmpireIndex];
		if (definition == null || otherEmpire == this.Empire || !definition.CheckContext(this.Empire, otherEmpire, false, null) || contextualDiplomacyService.IsTermCoolingDown(definition.Name, this.Empire, otherEmpire, GameEntityGUID.Zero) || contextualDiplomacyService.IsContextActive(definition, this.Empire, otherEmpire, GameEntityGUID.Zero)) {
			return false;
		}
		List<ContextualDiplomaticTermDynamicEffectContext> dynamicEffectContexts = new List<ContextualDiplomaticTermDynamicEffectContext>();
		definition.FillAvailableDynamicContexts(this.Empire, otherEmpire, false, dynamicEffectContexts);
		contextualDiplomacyService.StartExchange(Services.GetService<IGameEntityRepositoryService>().GenerateGUID(), this.Empire, otherEmpire, definition, null, null, dynamicEffectContexts.ToDictionary(dynamicEffectContext => dynamicEffectContext.Name));
		return true;
	}

	/// <summary>The empire answers an exchange that awaits its answer with a choice of the exchange's current term.</summary>
	public bool Execute(OrderRespondToContextualDiplomaticExchange order) {
		IContextualDiplomacyService contextualDiplomacyService = Services.GetService<IContextualDiplomacyService>();
		ContextualDiplomaticExchange exchange = contextualDiplomacyService.GetExchanges(this.Empire).FirstOrDefault(candidate => candidate.GUID == order.ExchangeGUID);
		if (exchange == null || exchange.CurrentTermDefinition == null || exchange.CurrentTermDefinition.GetChoice(order.ChoiceName) == null) {
			return false;
		}
		contextualDiplomacyService.RespondToExchange(order.ExchangeGUID, order.ChoiceName);
		return true;
	}

	/// <summary>The contextual diplomacy effects count a turn down; those run out end.</summary>
	public void UpdateGameState(GameClientState_Turn_Finished gameState) {
		for (int index = this.ActiveContextualDiplomacyEffects.Count - 1; index >= 0; index--) {
			ActiveContextualDiplomacyEffect effect = this.ActiveContextualDiplomacyEffects[index];
			if (--effect.Duration <= 0) {
				effect.Release();
				this.ActiveContextualDiplomacyEffects.RemoveAt(index);
			}
		}
	}

	public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
	}

	/// <summary>
	/// The state of each relation, by the other empire's index, and the effects; read back, the
	/// relations take their states as they were, and the effects find their empires in the game.
	/// </summary>
	public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		Dictionary<int, string> states = serializer.SerializeElement("DiplomaticRelationStates", this.diplomaticRelations.Where(pair => pair.Value.State != null).ToDictionary(pair => pair.Key, pair => (string)pair.Value.State.Name));
		this.ActiveContextualDiplomacyEffects = serializer.SerializeElement("ActiveContextualDiplomacyEffects", this.ActiveContextualDiplomacyEffects);
		if (serializer.Mode == Serializer.SerializationMode.Read) {
			foreach (KeyValuePair<int, string> state in states) {
				this.diplomaticRelations[state.Key].State = Databases.GetDatabase<DiplomaticRelationState>().GetValue(state.Value);
			}
			foreach (ActiveContextualDiplomacyEffect effect in this.ActiveContextualDiplomacyEffects) {
				effect.LoadGame(Game.GetGame());
			}
		}
	}

	private void SetDiplomaticRelationState(DiplomaticRelation diplomaticRelation, DiplomaticRelationState state, bool silent) {
		DiplomaticRelationState previousState = diplomaticRelation.State;
		diplomaticRelation.State = state;
		if (!silent && previousState != state && this.DiplomaticRelationStateChange != null) {
			this.DiplomaticRelationStateChange(this, new DiplomaticRelationStateChangeEventArgs(this.Empire, diplomaticRelation.OtherEmpire, state));
		}
		foreach (DiplomaticAbilityDefinition ability in Databases.GetDatabase<DiplomaticAbilityDefinition>()) {
			if (this.OnDiplomaticAbilityChanged != null && previousState.HasAbility(ability.Name) != state.HasAbility(ability.Name)) {
				this.OnDiplomaticAbilityChanged(this, new DiplomaticAbilityChangeEventArgs(ability));
			}
			if (this.FactionPactCollectionChanged != null && ability.Name == GuiDiplomaticAbility.FactionPactAbilityName && previousState.HasAbility(ability.Name) != state.HasAbility(ability.Name)) {
				this.FactionPactCollectionChanged(this, new CollectionChangeEventArgs(state.HasAbility(ability.Name) ? CollectionChangeAction.Add : CollectionChangeAction.Remove, diplomaticRelation));
			}
		}
	}
}
