using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Amplitude.Serialization;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;

/// <summary>
/// Holds the game's encounters. As the player's turn begins, the fleets of two empires at war that
/// are at the same star system meet in an encounter, which each of the two empires is told of; as
/// the turn ends, each encounter set up is fought: each fleet that did not retreat tells of its
/// attack on the enemy, and each empire is told of the result. A finished encounter stays while its
/// report is read, until the end of the next turn. Its save holds its encounters: a game joined from
/// it continues its turn, whose encounters were set up.
/// </summary>
public class EncounterRepository : ServiceGameAncillary<IEncounterRepositoryService>, IEncounterRepositoryService, IGameStateUpdatable<GameClientState_Turn_Main>, IGameStateUpdatable<GameServerState_Turn_Finished> {
	private readonly List<Encounter> encounters = new List<Encounter>();

	public event EventHandler<EncounterRepositoryChangeEventArgs> EncounterRepositoryChange;

	public IEnumerable<Encounter> Encounters {
		get { return this.encounters; }
	}

	public bool TryGetValue(GameEntityGUID guid, out Encounter encounter) {
		encounter = this.encounters.FirstOrDefault(candidate => candidate.GUID == guid);
		return encounter != null;
	}

	/// <summary>The empire's contenders in the group of an encounter set up take part as the order says.</summary>
	public bool Execute(OrderSetEncounterContendersMode order) {
		EncounterGroup group = this.GetGroupSetUp(order.EncounterGUID, order.GroupIndex);
		if (group == null) {
			return false;
		}
		foreach (EncounterContender contender in group.Contenders.Where(contender => contender.Empire.Index == order.EmpireIndex)) {
			contender.EncounterMode = order.EncounterMode;
		}
		return true;
	}

	/// <summary>The group of an encounter set up plays the plan of the setup submitted.</summary>
	public bool Execute(OrderSubmitEncounterGroupSetup order) {
		EncounterGroup group = this.GetGroupSetUp(order.EncounterGUID, order.GroupIndex);
		if (group == null || order.Setup.PlayDefinition == null) {
			return false;
		}
		group.SetSetupPlay(order.Setup.PlayDefinition);
		return true;
	}

	public void UpdateGameState(GameClientState_Turn_Main gameState) {
		if (gameState.ContinuesSavedTurn) {
			return;
		}
		IDiplomaticWarRepositoryService warRepository = Services.GetService<IDiplomaticWarRepositoryService>();
		foreach (StarSystemNode node in this.Game.Galaxy.Constellations.SelectMany(constellation => constellation.StarSystems)) {
			IGrouping<Empire, Fleet>[] fleetsByEmpire = node.DockedEntities.Where(fleet => !fleet.IsEmpty).GroupBy(fleet => fleet.Empire).ToArray();
			IGrouping<Empire, Fleet>[] enemies = fleetsByEmpire.SelectMany(fleets => fleetsByEmpire.Where(others => fleets.Key.Index < others.Key.Index && warRepository.TryGetWarInstanceOpposingEmpires(fleets.Key, others.Key, out _)).Select(others => new[] { fleets, others })).FirstOrDefault();
			if (enemies != null && !this.encounters.Any(encounter => encounter.StarSystemNode == node && encounter.State == EncounterState.Setup)) {
				Encounter encounter = new Encounter(Services.GetService<IGameEntityRepositoryService>().GenerateGUID(), node, enemies);
				this.encounters.Add(encounter);
				this.OnEncounterRepositoryChange(CollectionChangeAction.Add, encounter);
				foreach (EncounterGroup group in encounter.Groups) {
					Services.GetService<IEventService>().Notify(new EventBattleSetup(group.Leader.Empire, encounter));
				}
			}
		}
	}

	public void UpdateGameState(GameServerState_Turn_Finished gameState) {
		foreach (Encounter encounter in this.encounters.Where(encounter => encounter.State == EncounterState.Finished).ToArray()) {
			this.encounters.Remove(encounter);
			this.OnEncounterRepositoryChange(CollectionChangeAction.Remove, encounter);
		}
		foreach (Encounter encounter in this.encounters) {
			encounter.Resolve();
			foreach (EncounterGroup group in encounter.Groups) {
				foreach (EncounterContender contender in group.Contenders.Where(contender => contender.EncounterMode != EncounterMode.Retreat)) {
					Services.GetService<IEventService>().Notify(new EventFleetHasAttackedAnEnemy(contender.Empire, encounter.Groups.First(enemyGroup => enemyGroup != group).Leader.Empire, contender.Fleet.IsPrivateering));
				}
				Services.GetService<IEventService>().Notify(new EventBattleReport(group.Leader.Empire, encounter));
			}
		}
	}

	/// <summary>Its encounters, each with its own save; read back, they are the game's again.</summary>
	public override void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		base.SerializeElements(serializer, versionProvider);
		List<Encounter> encounters = serializer.SerializeElement("Encounters", this.encounters);
		if (serializer.Mode == Serializer.SerializationMode.Read) {
			foreach (Encounter encounter in encounters) {
				this.encounters.Add(encounter);
				this.OnEncounterRepositoryChange(CollectionChangeAction.Add, encounter);
			}
		}
	}

	protected override void Releasing() {
		this.encounters.Clear();
		base.Releasing();
	}

	private EncounterGroup GetGroupSetUp(GameEntityGUID encounterGUID, int groupIndex) {
		Encounter encounter;
		return this.TryGetValue(encounterGUID, out encounter) && encounter.State == EncounterState.Setup && groupIndex >= 0 && groupIndex < encounter.Groups.Count ? encounter.Groups[groupIndex] : null;
	}

	private void OnEncounterRepositoryChange(CollectionChangeAction action, Encounter encounter) {
		if (this.EncounterRepositoryChange != null) {
			this.EncounterRepositoryChange(this, new EncounterRepositoryChangeEventArgs(action, encounter));
		}
	}
}
