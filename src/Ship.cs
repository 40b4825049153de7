using System.Linq;
using Amplitude;
using Amplitude.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// A ship of a fleet, of a design: the simulation descriptor named after its design gives its
/// movement, its powers and its weapons, and so do the modules of its design, each in its slot of
/// the design's, in its one section.
/// It spends movement and pays costs from its empire's stock; its planet destruction weapon
/// charges for a number of turns from the turn its charge restarted. Its health is its maximum
/// less the damage that it took. Its save holds its design, its modules and its simulation.
/// </summary>
public class Ship : SimulationObjectWrapper, IGameEntity, ICostResolutionContext {
	public static readonly StaticString LockedInGarrisonFromColonization = "ShipLockedInGarrisonFromColonization";
	public static readonly StaticString LockedInGarrisonFromDamage = "ShipLockedInGarrisonFromDamage";

	private string[] moduleNames;

	public Ship(GameEntityGUID guid, StaticString designName) : base("Ship#" + guid) {
		this.GUID = guid;
		this.DesignName = designName;
		SimulationDescriptor design;
		if (Databases.GetDatabase<SimulationDescriptor>().TryGetValue(designName, out design)) {
			this.AddDescriptor(design, false);
		}
		this.Load();
	}

	protected Ship() {
	}

	public GameEntityGUID GUID { get; private set; }

	public Fleet Fleet { get; internal set; }

	public ShipDesign ShipDesign { get; set; }

	public StaticString DesignName { get; private set; }

	public ShipSection[] Sections { get; private set; }

	public float MaximumHealth {
		get { return this.GetPropertyValue(SimulationProperties.Ship.MaximumHealth); }
	}

	public float Health {
		get { return System.Math.Max(0f, this.MaximumHealth - this.GetPropertyValue(SimulationProperties.Ship.Damage)); }
	}

	/// <summary>A ship locked in its garrison, after colonizing or for its damage, may not leave it.</summary>
	public bool IsLockedInGarrison {
		get { return this.SimulationObject.Tags.Contains(Ship.LockedInGarrisonFromColonization) || this.SimulationObject.Tags.Contains(Ship.LockedInGarrisonFromDamage); }
	}

	public bool CanBeCapturedAfterEncounter {
		get { return this.GetPropertyValue(SimulationProperties.Ship.CanBeCapturedAfterEncounter) > 0f; }
	}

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

	/// <summary>
	/// Its section takes the slots of its design, and their modules; a ship read from a save takes
	/// those that it held.
	/// </summary>
	public void Load() {
		ShipSection section = new ShipSection();
		this.ShipDesign = Services.GetService<IShipDesignRepositoryService>().GetValues().First(shipDesign => shipDesign.Name == this.DesignName);
		section.Slots.AddRange(this.ShipDesign.Slots.Select(designSlot => new Slot(designSlot.Definition)));
		this.Sections = new ShipSection[] { section };
		this.Retrofit();
		this.moduleNames = null;
	}

	/// <summary>
	/// The ship takes its design's modules in its slots (as it loads from a save, those that it
	/// held), in place of its own.
	/// </summary>
	public void Retrofit() {
		ShipSection section = this.Sections[0];
		section.Modules.ForEach(this.RemoveChild);
		section.Modules.Clear();
		for (int index = 0; index < section.Slots.Count; index++) {
			ModuleDefinition moduleDefinition = this.moduleNames == null ? this.ShipDesign.Slots[index].ModuleDefinition : Databases.GetDatabase<ModuleDefinition>().GetValue(this.moduleNames[index]);
			if (moduleDefinition != null) {
				Module module = new Module(moduleDefinition.Name);
				module.Slot = section.Slots[index];
				section.Modules.Add(module);
				this.AddChild(module);
			}
			section.Slots[index].BindModule(moduleDefinition);
		}
		this.Refresh(true);
	}

	public override void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
		base.SerializeAttributes(serializer, versionProvider);
		this.GUID = (GameEntityGUID)serializer.SerializeAttribute("GUID", (ulong)this.GUID);
		this.DesignName = serializer.SerializeAttribute("Design", this.DesignName);
	}

	/// <summary>Its simulation, then the module in each of its slots (an empty name for none).</summary>
	public override void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		base.SerializeElements(serializer, versionProvider);
		this.moduleNames = serializer.SerializeElement("Modules", this.Sections != null ? this.Sections[0].Slots.Select(slot => slot.ModuleDefinition != null ? (string)slot.ModuleDefinition.Name : string.Empty).ToArray() : null);
	}

	/// <summary>The weapon's charge starts again from the turn.</summary>
	public void RefreshDestructionCharge(int turn) {
		this.SetPropertyBaseValue(SimulationProperties.Ship.DestructionChargeStartTurn, turn);
	}
}
