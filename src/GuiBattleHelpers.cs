using System.Collections.Generic;
using System.Linq;
using Amplitude.Unity.Gui;

/// <summary>
/// What the battle windows show alike: where a battle is fought, a side's military power, and its
/// ships' efficiency at a range.
/// </summary>
public static class GuiBattleHelpers {
	/// <summary>The location is the constellation, the arena the star system, with its planets.</summary>
	public static void RefreshLocationAndArena(Encounter encounter, AgePrimitiveLabel locationLabel, AgeTooltip locationTooltip, AgePrimitiveLabel arenaNameLabel, AgeTooltip arenaTooltip) {
		if (locationLabel != null) {
			locationLabel.Text = encounter.StarSystemNode.Constellation.Name;
			locationTooltip.Content = Gui.GetLocalizedDescription(encounter.StarSystemNode.Constellation.Name);
		}
		arenaNameLabel.Text = encounter.StarSystemNode.LocalizedName;
		arenaTooltip.Content = string.Join(", ", encounter.StarSystemNode.Planets);
	}

	/// <summary>
	/// The offensive and defensive power of the group's ships: with the setup, of all the ships set
	/// up, else of those not destroyed; weighed by their health, in proportion to it.
	/// </summary>
	public static float GetMilitaryPower(EncounterGroup encounterGroup, bool useSetup, bool weighHealth) {
		return encounterGroup.Setup.Ships.Where(ship => useSetup || !ship.IsDestroyed).Sum(ship => (ship.GetPropertyValue(SimulationProperties.Ship.OffensiveMilitaryPower) + ship.GetPropertyValue(SimulationProperties.Ship.DefensiveMilitaryPower)) * (weighHealth ? ship.Ship.Health / ship.Ship.MaximumHealth : 1f));
	}

	public static float GetAverageRangeEfficiency(IEnumerable<IEncounterShipRequestedData> shipsData, string rangeName) {
		return shipsData.Select(shipData => shipData.GetPropertyValue(SimulationProperties.Ship.RangeEfficiency(rangeName))).DefaultIfEmpty(0f).Average();
	}
}
