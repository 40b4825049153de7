using System.Collections.Generic;

/// <summary>
/// A flotilla of a group's setup: the ships that fight together, at the range that the group's
/// plan gives it. It is valid when it holds a ship.
/// </summary>
public class EncounterFlotillaSetup {
	public EncounterFlotillaSetup() {
		this.Ships = new List<EncounterShipSetup>();
	}

	public List<EncounterShipSetup> Ships { get; private set; }

	/// <summary>Its place among its group's flotillas, from 0.</summary>
	public int Index { get; internal set; }

	public GuiShip.ShipEfficiencyRange Range { get; internal set; }

	public bool IsFlotillaValid {
		get { return this.Ships.Count > 0; }
	}
}
