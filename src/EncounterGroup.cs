using System.Collections.Generic;
using System.Linq;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// A side of an encounter: the fleets of one empire there (its contenders, the first leading), its
/// setup, and the plans that it may choose from. In the simulation it holds its offensive and
/// defensive power, which its plan changes, and, once the battle is fought, its end-of-battle status.
/// </summary>
public class EncounterGroup : SimulationObjectWrapper {
	public EncounterGroup(Encounter encounter, IEnumerable<Fleet> fleets) : base("EncounterGroup") {
		this.Encounter = encounter;
		this.Contenders = fleets.Select(fleet => new EncounterContender(fleet)).ToList().AsReadOnly();
		this.AvailablePlays = this.Leader.Empire.GetAgency<DepartmentOfDefense>().PlayDeck.Plays;
		this.Setup = new EncounterGroupSetup(this.Contenders);
	}

	public Encounter Encounter { get; private set; }

	public int Index {
		get { return this.Encounter.Groups.IndexOf(this); }
	}

	public IList<EncounterContender> Contenders { get; private set; }

	public EncounterContender Leader {
		get { return this.Contenders[0]; }
	}

	public GameEntityGUID EncounterEntityGUID {
		get { return this.Leader.Fleet.GUID; }
	}

	public List<EncounterPlayDefinition> AvailablePlays { get; private set; }

	public EncounterGroupSetup Setup { get; private set; }

	public EncounterPlayDefinition PlayDefinition {
		get { return this.Setup.PlayDefinition; }
	}

	public float DamageDealt { get; internal set; }

	public float DamageReceived { get; private set; }

	public bool IsDestroyed {
		get { return this.Setup.Ships.All(ship => ship.IsDestroyed); }
	}

	public void SetSetupPlay(EncounterPlayDefinition encounterPlayDefinition) {
		this.Setup.PlayDefinition = encounterPlayDefinition;
		this.Setup.SetShipDistributionMethod(this.Setup.CurrentDistributionMethod);
	}

	/// <summary>
	/// The group's power is that of its ships still there, changed by the modifiers of its plan
	/// against the enemy's plan.
	/// </summary>
	internal void ApplyPlay(EncounterPlayDefinition enemyPlayDefinition) {
		IEnumerable<Ship> ships = this.Setup.Ships.Where(ship => !ship.IsDestroyed).Select(ship => ship.Ship);
		this.SetPropertyBaseValue(SimulationProperties.Ship.OffensiveMilitaryPower, ships.Sum(ship => ship.GetPropertyValue(SimulationProperties.Ship.OffensiveMilitaryPower)));
		this.SetPropertyBaseValue(SimulationProperties.Ship.DefensiveMilitaryPower, ships.Sum(ship => ship.GetPropertyValue(SimulationProperties.Ship.DefensiveMilitaryPower)));
		this.RemoveDescriptorByType(EncounterPlayDefinition.DescriptorType);
		foreach (SimulationDescriptor descriptor in this.PlayDefinition.GetEstimatedModifiersFromEnemyPlay(enemyPlayDefinition.Name)) {
			this.AddDescriptor(descriptor, false);
		}
		this.Refresh(false);
	}

	/// <summary>
	/// The damage goes to the ships in turn, each taking up to its health; a ship left without
	/// health is destroyed, and leaves its fleet.
	/// </summary>
	internal void TakeDamage(float damage) {
		foreach (EncounterShipSetup ship in this.Setup.Ships.Where(ship => !ship.IsDestroyed)) {
			float taken = System.Math.Min(damage, ship.Ship.Health);
			ship.Ship.SetPropertyBaseValue(SimulationProperties.Ship.Damage, ship.Ship.GetPropertyBaseValue(SimulationProperties.Ship.Damage) + taken);
			this.DamageReceived += taken;
			ship.DamageReceived = taken;
			damage -= taken;
			if (ship.IsDestroyed) {
				ship.Ship.Fleet.RemoveShip(ship.Ship);
				Services.GetService<IGameEntityRepositoryService>().Unregister(ship.Ship);
			}
		}
	}
}
