using System.Linq;
using Amplitude.Unity.Gui;

/// <summary>
/// The report of the enemy's side of a battle, with the label that tells that the battle revealed
/// its camouflaged ships.
/// </summary>
public class EnemyBattleGroupReportPanel : BattleGroupReportPanel {
	public AgePrimitiveLabel CamouflageRevealedLabel;

	public bool IsAnyShipCamouflagedInGarrison() {
		return this.EncounterGroup.Setup.Ships.Any(ship => ship.GetPropertyValue(SimulationProperties.Ship.Camouflage) > 0f);
	}
}
