using System;
using System.Collections.Generic;
using System.Linq;
using Amplitude;

/// <summary>
/// The GUI's wrapper of a ship design, or of a ship's design: its title and image (its name's), the
/// ship's role, and the ship's slots. A design alone shows on a ship of it that no fleet holds.
/// Designs sort by their titles.
/// </summary>
public class GuiShipDesign : GuiWrapper, IComparable<GuiShipDesign> {
	public GuiShipDesign(ShipDesign shipDesign) : this(shipDesign, new Ship(GameEntityGUID.Zero, shipDesign.Name)) {
	}

	public GuiShipDesign(Ship ship) : this(ship.ShipDesign, ship) {
	}

	private GuiShipDesign(ShipDesign shipDesign, Ship ship) : base(shipDesign.Name) {
		this.ShipDesign = shipDesign;
		this.Ship = ship;
	}

	public ShipDesign ShipDesign { get; private set; }

	public Ship Ship { get; set; }

	public override string TooltipClass {
		get { return "ShipDesign"; }
	}

	/// <summary>A role is a ship's descriptor: a design alone has none.</summary>
	public StaticString Role {
		get { return this.Ship != null ? new GuiShip(this.Ship).Role : null; }
	}

	public List<GuiSlot> GuiSlots {
		get {
			Ship ship = this.Ship ?? new Ship(GameEntityGUID.Zero, this.ShipDesign.Name);
			return ship.Sections.SelectMany(section => section.Slots).Select(slot => new GuiSlot(ship, slot)).ToList();
		}
	}

	public int CompareTo(GuiShipDesign other) {
		return string.CompareOrdinal(this.Title, other.Title);
	}
}
