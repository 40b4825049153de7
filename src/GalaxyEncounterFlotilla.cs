using System.Collections.Generic;
using System.Linq;
using Amplitude.Unity.Simulation;

/// <summary>
/// A flotilla of a battle in the galaxy view, of one side (its encounter group): its card shows from
/// afar, where its ships' cards do not, and its health is that of its ships.
/// </summary>
public class GalaxyEncounterFlotilla : GalaxyEncounterEntity {
	public List<GalaxyEncounterShip> Ships { get; } = new List<GalaxyEncounterShip>();

	public EncounterFlotillaSetup EncounterFlotilla { get; private set; }

	public EncounterGroup EncounterGroup { get; private set; }

	public override SimulationObjectWrapper EncounterEntity {
		get { return this.EncounterGroup; }
	}

	public override float Health {
		get { return this.Ships.Sum(ship => ship.Health); }
	}

	public override float MaximumHealth {
		get { return this.Ships.Sum(ship => ship.MaximumHealth); }
	}

	public void Bind(EncounterGroup encounterGroup, EncounterFlotillaSetup encounterFlotilla) {
		this.EncounterGroup = encounterGroup;
		this.EncounterFlotilla = encounterFlotilla;
		this.Empire = encounterGroup.Leader.Empire;
	}

	protected void Awake() {
		this.VisibilityDistanceMin = 40f;
		this.VisibilityDistanceMax = 250f;
	}
}
