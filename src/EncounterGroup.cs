using System.Collections.Generic;
using System.Linq;
using Amplitude.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// A side of an encounter: the fleets of one empire there (its contenders, the first leading), its
/// setup, and the plans that it may choose from. In the simulation it holds its offensive and
/// defensive power, which its plan changes, and, once the battle is fought, its end-of-battle status.
/// Its save holds its simulation, what it dealt and took, its plan, and its fleets and ships by their
/// ids, those that left the game (destroyed by the battle, or scrapped since) whole.
/// </summary>
public class EncounterGroup : SimulationObjectWrapper {
	public EncounterGroup(Encounter encounter, IEnumerable<Fleet> fleets) : base("EncounterGroup") {
		this.Encounter = encounter;
		this.Contenders = fleets.Select(fleet => new EncounterContender(fleet)).ToList().AsReadOnly();
		this.AvailablePlays = this.Leader.Empire.GetAgency<DepartmentOfDefense>().PlayDeck.Plays;
		this.Setup = new EncounterGroupSetup(this.Contenders);
	}

	/// <summary>A group read from a save.</summary>
	private EncounterGroup() {
	}

	public Encounter Encounter { get; internal set; }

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

	public override void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
		base.SerializeAttributes(serializer, versionProvider);
		this.DamageDealt = serializer.SerializeAttribute("DamageDealt", this.DamageDealt);
		this.DamageReceived = serializer.SerializeAttribute("DamageReceived", this.DamageReceived);
	}

	/// <summary>
	/// Its simulation, its plan and the way its ships are distributed, its fleets (with their modes)
	/// and its ships (with the fleet of each and the damage that it took). Read back, a fleet or a ship
	/// that left the game (destroyed by the battle, or scrapped since) is the one saved, with its empire
	/// (the group's); the others are the game's, found by their ids.
	/// </summary>
	public override void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		base.SerializeElements(serializer, versionProvider);
		int empireIndex = serializer.SerializeElement("Empire", this.Contenders != null ? this.Leader.Empire.Index : -1);
		string playName = serializer.SerializeElement("Play", this.Setup != null && this.PlayDefinition != null ? (string)this.PlayDefinition.Name : null);
		EncounterGroupSetup.ShipsDistributionMethod method = serializer.SerializeElement("DistributionMethod", this.Setup != null ? this.Setup.CurrentDistributionMethod : EncounterGroupSetup.ShipsDistributionMethod.None);
		ulong[] fleetGUIDs = serializer.SerializeElement("Fleets", this.Contenders != null ? this.Contenders.Select(contender => (ulong)contender.Fleet.GUID).ToArray() : null);
		EncounterMode[] modes = serializer.SerializeElement("EncounterModes", this.Contenders != null ? this.Contenders.Select(contender => contender.EncounterMode).ToArray() : null);
		List<Fleet> destroyedFleets = serializer.SerializeElement("DestroyedFleets", this.Contenders != null ? this.Contenders.Select(contender => contender.Fleet).Where(fleet => fleet.Destroyed).ToList() : null);
		ulong[] shipGUIDs = serializer.SerializeElement("Ships", this.Setup != null ? this.Setup.Ships.Select(ship => (ulong)ship.Ship.GUID).ToArray() : null);
		int[] shipFleets = serializer.SerializeElement("ShipFleets", this.Setup != null ? this.Setup.Ships.Select(ship => this.Contenders.IndexOf(this.Contenders.First(contender => contender.Fleet == ship.Ship.Fleet))).ToArray() : null);
		float[] shipDamages = serializer.SerializeElement("ShipDamages", this.Setup != null ? this.Setup.Ships.Select(ship => ship.DamageReceived).ToArray() : null);
		List<Ship> destroyedShips = serializer.SerializeElement("DestroyedShips", this.Setup != null ? this.Setup.Ships.Select(ship => ship.Ship).Where(ship => !ship.Fleet.Ships.Contains(ship)).ToList() : null);
		if (serializer.Mode == Serializer.SerializationMode.Read) {
			IGameEntityRepositoryService repository = Services.GetService<IGameEntityRepositoryService>();
			Empire empire = Game.GetGame().Empires[empireIndex];
			destroyedFleets.ForEach(fleet => fleet.LoadDestroyed(empire));
			this.Contenders = fleetGUIDs.Select((guid, index) => {
				Fleet fleet = destroyedFleets.FirstOrDefault(destroyed => destroyed.GUID == (GameEntityGUID)guid);
				if (fleet == null) {
					repository.TryGetValue((GameEntityGUID)guid, out fleet);
				}
				return new EncounterContender(fleet) { EncounterMode = modes[index] };
			}).ToList().AsReadOnly();
			List<EncounterShipSetup> ships = shipGUIDs.Select((guid, index) => {
				Ship ship = destroyedShips.FirstOrDefault(destroyed => destroyed.GUID == (GameEntityGUID)guid);
				if (ship != null) {
					ship.Load();
					ship.Fleet = this.Contenders[shipFleets[index]].Fleet;
				} else {
					repository.TryGetValue((GameEntityGUID)guid, out ship);
				}
				return new EncounterShipSetup(ship) { DamageReceived = shipDamages[index] };
			}).ToList();
			this.AvailablePlays = empire.GetAgency<DepartmentOfDefense>().PlayDeck.Plays;
			this.Setup = new EncounterGroupSetup(this.Contenders, ships);
			this.Setup.PlayDefinition = playName != null ? Databases.GetDatabase<EncounterPlayDefinition>().GetValue(playName) : null;
			this.Setup.SetShipDistributionMethod(method);
		}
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
