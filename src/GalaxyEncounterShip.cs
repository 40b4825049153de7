using System.Linq;
using Amplitude.Unity.Simulation;
using UnityEngine;

/// <summary>
/// A ship of a battle in the galaxy view: its cards show up close, detailed nearest, unless another
/// ship stands before it; as the battle plays, it has the health that it had as the battle began,
/// until it takes the damage that it took in the battle, with its flotilla.
/// </summary>
public class GalaxyEncounterShip : GalaxyEncounterEntity {
	private float health;

	public EncounterShipSetup EncounterShip { get; private set; }

	public GalaxyEncounterFlotilla Flotilla { get; private set; }

	public override SimulationObjectWrapper EncounterEntity {
		get { return this.EncounterShip.Ship; }
	}

	public override float Health {
		get { return this.health; }
	}

	public override float MaximumHealth {
		get { return this.EncounterShip.Ship.MaximumHealth; }
	}

	public void Bind(EncounterShipSetup encounterShip, GalaxyEncounterFlotilla flotilla) {
		this.EncounterShip = encounterShip;
		this.Flotilla = flotilla;
		this.Empire = flotilla.Empire;
		this.health = encounterShip.Ship.Health + encounterShip.DamageReceived;
		flotilla.Ships.Add(this);
	}

	/// <summary>Left without health, its destruction completes, and its flotilla's with its last ship.</summary>
	public void TakeDamage(float damage) {
		this.health -= damage;
		this.ChangeProperty(SimulationProperties.EncounterShip.DamageReceived, damage);
		this.Flotilla.ChangeProperty(SimulationProperties.EncounterShip.DamageReceived, damage);
		if (this.health <= 0f) {
			this.CompleteDestruction();
			if (!this.Flotilla.Ships.Any(ship => ship.IsActive)) {
				this.Flotilla.CompleteDestruction();
			}
		}
	}

	protected void Awake() {
		this.VisibilityDistanceSimplified = 15f;
		this.VisibilityDistanceMax = 40f;
		this.LocalBounds = new Bounds(Vector3.zero, new Vector3(1f, 0.5f, 2f));
		this.CheckOcclusionForGuiBattleCard = true;
	}
}
