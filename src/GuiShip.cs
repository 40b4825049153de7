using Amplitude;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// The GUI's wrapper of a ship: its name (its design's), its role and whether it is a mercenary (by
/// its descriptors), its image, its health, and the ranges at which ships fight.
/// </summary>
public class GuiShip {
	public GuiShip(Ship ship) {
		this.Ship = ship;
	}

	public enum ShipEfficiencyRange {
		Long,
		Medium,
		Short,
	}

	public Ship Ship { get; private set; }

	public StaticString Name {
		get { return this.Ship.DesignName; }
	}

	public Empire Empire {
		get { return this.Ship.Fleet.Empire; }
	}

	public StaticString Role {
		get { return this.Ship.GetDescriptorNameFromType("ShipRole"); }
	}

	public ShipDesign ShipDesign {
		get { return this.Ship.ShipDesign; }
	}

	public bool IsLockedInGarrisonFromColonization {
		get { return this.Ship.SimulationObject.Tags.Contains(Ship.LockedInGarrisonFromColonization); }
	}

	public bool IsLockedInGarrisonFromDamage {
		get { return this.Ship.SimulationObject.Tags.Contains(Ship.LockedInGarrisonFromDamage); }
	}

	public bool IsMercenary {
		get { return this.Ship.SimulationObject.Tags.Contains("ShipMercenary"); }
	}

	public float Health {
		get { return this.Ship.Health; }
	}

	public float MaximumHealth {
		get { return this.Ship.MaximumHealth; }
	}

	/// <summary>Its design's title and its id; nothing is drawn, so the label takes it whole.</summary>
	public string GetFullTitle(AgePrimitiveLabel label, bool wordWrap = false) {
		return Gui.GetLocalizedTitle(this.Name) + " #" + this.Ship.GUID;
	}

	public Texture2D GetImage(StaticString size) {
		return Gui.GetTexture(this.Name, size);
	}
}
