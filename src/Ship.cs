using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// A ship of a fleet, of a design: the simulation descriptor named after its design gives its
/// movement, its powers and its weapons. It spends movement and pays costs from its empire's
/// stock; its planet destruction weapon charges for a number of turns from the turn its charge
/// restarted.
/// </summary>
public class Ship : SimulationObjectWrapper, IGameEntity, ICostResolutionContext {
	public Ship(GameEntityGUID guid, StaticString designName) : base("Ship#" + guid) {
		this.GUID = guid;
		SimulationDescriptor design;
		if (Databases.GetDatabase<SimulationDescriptor>().TryGetValue(designName, out design)) {
			this.AddDescriptor(design, false);
		}
		this.Refresh(true);
	}

	public GameEntityGUID GUID { get; private set; }

	public Fleet Fleet { get; internal set; }

	public ShipDesign ShipDesign { get; set; }

	/// <summary>The sections of the ship's hull, with their modules; none until it is fitted.</summary>
	public ShipSection[] Sections { get; set; } = new ShipSection[0];

	public float SpentMovement {
		get { return this.GetPropertyValue(SimulationProperties.Ship.SpentMovement); }
	}

	public float RemainingMovement {
		get { return this.GetPropertyValue(SimulationProperties.Ship.Movement) - this.SpentMovement; }
	}

	IGameEntity ICostResolutionContext.StockLocation {
		get { return this.Fleet.Empire; }
	}

	SimulationObject ICostResolutionContext.StockLocationSimulationObject {
		get { return this.Fleet.Empire.SimulationObject; }
	}

	SimulationObject ICostResolutionContext.SimulationObject {
		get { return base.SimulationObject; }
	}

	public bool CanDestroyPlanets() {
		return this.GetPropertyValue(SimulationProperties.Ship.PlanetDestructionWeapons) > 0f;
	}

	public bool HasAChargedDestructionWeapon() {
		int turn = Services.GetService<IEndTurnService>().Turn;
		return this.CanDestroyPlanets() && turn - this.GetPropertyBaseValue(SimulationProperties.Ship.DestructionChargeStartTurn) >= this.GetPropertyValue(SimulationProperties.Ship.DestructionChargeDuration);
	}

	/// <summary>The weapon's charge starts again from the turn.</summary>
	public void RefreshDestructionCharge(int turn) {
		this.SetPropertyBaseValue(SimulationProperties.Ship.DestructionChargeStartTurn, turn);
	}
}
