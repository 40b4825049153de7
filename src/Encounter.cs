using System;
using System.Collections.Generic;
using System.Linq;
using Amplitude.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// A battle between the fleets of two empires at war that met at a star system: a group a side,
/// each with its contenders (the fleets) and its setup (its plan and its ships). It is set up during
/// the turn, and fought as the turn ends: each side deals the offensive power of its ships less the
/// enemy's defensive power, both changed by the plans, to the enemy's ships; then it is finished,
/// with each group's end-of-battle status and the war exhaust that the battle brings. It is saved
/// with its groups.
/// </summary>
public class Encounter : IGameEntity, ISerializable {
	public Encounter(GameEntityGUID guid, StarSystemNode starSystemNode, IEnumerable<Fleet>[] fleetsByEmpire) {
		this.GUID = guid;
		this.StarSystemNode = starSystemNode;
		this.Groups = fleetsByEmpire.Select(fleets => new EncounterGroup(this, fleets)).ToList().AsReadOnly();
	}

	/// <summary>An encounter read from a save.</summary>
	private Encounter() {
	}

	public event EventHandler<EncounterBattleAutoStartEventArgs> BattleAutoStart;

	public event EventHandler<EncounterStateChangedEventArgs> StateChanged;

	public event EventHandler WarExhaustTrendDifferenceChange;

	public GameEntityGUID GUID { get; private set; }

	public StarSystemNode StarSystemNode { get; private set; }

	public IList<EncounterGroup> Groups { get; private set; }

	public global::EncounterState State { get; private set; }

	/// <summary>
	/// The change that the battle brings to the war exhaust trend, in percent a turn, on the side of
	/// the war's attacker: positive when its enemy took more damage than it.
	/// </summary>
	public float WarExhaustTrendDifference { get; private set; }

	/// <summary>A battle of this game is fought once.</summary>
	public bool CanBeReplayed {
		get { return false; }
	}

	public bool HasBeenWatched { get; set; }

	/// <summary>After a retreat the battle is fought without a blow: there is nothing to watch.</summary>
	public bool HasAnyContenderRetreated {
		get { return this.Groups.Any(group => group.Leader.EncounterMode == EncounterMode.Retreat); }
	}

	public EncounterGroup GetGroupByEmpireIndex(int empireIndex) {
		return this.Groups.FirstOrDefault(group => group.Contenders.Any(contender => contender.Empire.Index == empireIndex));
	}

	public EncounterContender GetContenderByEmpireIndex(int empireIndex) {
		return this.Groups.SelectMany(group => group.Contenders).FirstOrDefault(contender => contender.Empire.Index == empireIndex);
	}

	/// <summary>A refused replay leaves the battle as it was fought.</summary>
	public void OnReplayRefusedBy(Empire empire) {
		this.SetState(global::EncounterState.Finished);
	}

	/// <summary>
	/// Fights the battle: it starts by itself, each group that chose no plan takes its first; then
	/// both sides strike at once (a side that retreated strikes and is struck by none), each
	/// group's empire counts the plan that it played against the other, and the war exhaust trend
	/// between their empires changes.
	/// </summary>
	public void Resolve() {
		if (this.BattleAutoStart != null) {
			this.BattleAutoStart(this, new EncounterBattleAutoStartEventArgs());
		}
		foreach (EncounterGroup group in this.Groups.Where(group => group.PlayDefinition == null)) {
			group.SetSetupPlay(group.AvailablePlays[0]);
		}
		foreach (EncounterGroup group in this.Groups) {
			group.ApplyPlay(this.GetEnemyGroup(group).PlayDefinition);
		}
		foreach (EncounterGroup group in this.Groups) {
			group.DamageDealt = this.HasAnyContenderRetreated ? 0f : Math.Max(0f, group.GetPropertyValue(SimulationProperties.Ship.OffensiveMilitaryPower) - this.GetEnemyGroup(group).GetPropertyValue(SimulationProperties.Ship.DefensiveMilitaryPower));
		}
		foreach (EncounterGroup group in this.Groups) {
			this.GetEnemyGroup(group).TakeDamage(group.DamageDealt);
		}
		foreach (EncounterGroup group in this.Groups) {
			EncounterGroup enemyGroup = this.GetEnemyGroup(group);
			int comparison = enemyGroup.IsDestroyed.CompareTo(group.IsDestroyed);
			group.AddDescriptor(Databases.GetDatabase<SimulationDescriptor>().GetValue(comparison > 0 || (comparison == 0 && group.DamageDealt > enemyGroup.DamageDealt) ? "EndBattleStatusVictory" : comparison < 0 || group.DamageDealt < enemyGroup.DamageDealt ? "EndBattleStatusDefeat" : "EndBattleStatusDraw"));
			group.Leader.Empire.GetAgency<DepartmentOfDefense>().AddPlaySelection(group.PlayDefinition.Name, enemyGroup.Leader.Empire.Index);
		}
		this.ChangeWarExhaust();
		this.SetState(global::EncounterState.Finished);
	}

	/// <summary>
	/// Its id, its star system (by the node's index among the galaxy's nodes), its state, the war
	/// exhaust that it brought and whether it was watched.
	/// </summary>
	public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
		this.GUID = (GameEntityGUID)serializer.SerializeAttribute("GUID", (ulong)this.GUID);
		int nodeIndex = serializer.SerializeAttribute("Node", this.StarSystemNode != null ? this.StarSystemNode.NodePosition.NodeIndex : -1);
		this.StarSystemNode = (StarSystemNode)Services.GetService<IPositioningService>().GetGameNode(new NodePosition(nodeIndex));
		this.State = serializer.SerializeAttribute("State", this.State);
		this.WarExhaustTrendDifference = serializer.SerializeAttribute("WarExhaustTrendDifference", this.WarExhaustTrendDifference);
		this.HasBeenWatched = serializer.SerializeAttribute("HasBeenWatched", this.HasBeenWatched);
	}

	/// <summary>Its groups, each with its own save.</summary>
	public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		List<EncounterGroup> groups = serializer.SerializeElement("Groups", this.Groups != null ? this.Groups.ToList() : null);
		if (serializer.Mode == Serializer.SerializationMode.Read) {
			groups.ForEach(group => group.Encounter = this);
			this.Groups = groups.AsReadOnly();
		}
	}

	/// <summary>The states of an encounter by the phases of its battle: it is ongoing while it is set up.</summary>
	public static class EncounterState {
		public const global::EncounterState Ongoing = global::EncounterState.Setup;
	}

	private EncounterGroup GetEnemyGroup(EncounterGroup group) {
		return this.Groups.First(candidate => candidate != group);
	}

	/// <summary>The difference is the share of the damage dealt that the attacker dealt over the defender's, up to the cap.</summary>
	private void ChangeWarExhaust() {
		WarInstance warInstance;
		if (!Services.GetService<IDiplomaticWarRepositoryService>().TryGetWarInstanceOpposingEmpires(this.Groups[0].Leader.Empire, this.Groups[1].Leader.Empire, out warInstance)) {
			return;
		}
		EncounterGroup attackerGroup = this.Groups.First(group => warInstance.GetRole(group.Leader.Empire) == WarGroup.Role.Attacker);
		float attackerDamage = attackerGroup.DamageDealt;
		float defenderDamage = this.GetEnemyGroup(attackerGroup).DamageDealt;
		this.WarExhaustTrendDifference = attackerDamage + defenderDamage > 0f ? WarInstance.WarExhaustTrendCap * (attackerDamage - defenderDamage) / (attackerDamage + defenderDamage) : 0f;
		warInstance.ChangeExhaustTrend(this.WarExhaustTrendDifference);
		if (this.WarExhaustTrendDifferenceChange != null) {
			this.WarExhaustTrendDifferenceChange(this, EventArgs.Empty);
		}
	}

	private void SetState(global::EncounterState state) {
		this.State = state;
		if (this.StateChanged != null) {
			this.StateChanged(this, new EncounterStateChangedEventArgs(state));
		}
	}
}
