using System.Linq;
using Amplitude.Unity.Gui;

/// <summary>
/// The setup of a side of a battle, against the empire that it faces: its flotillas, each with its
/// range and its ships.
/// </summary>
public class BattleGroupSetupPanel : GuiPanel {
	public AgePrimitiveLabel FlotillasLabel;

	private EncounterGroup EncounterGroup { get; set; }

	public void Bind(EncounterGroup encounterGroup, Empire opposingEmpire) {
		this.EncounterGroup = encounterGroup;
	}

	protected override void Refresh() {
		this.FlotillasLabel.Text = string.Join("\n", this.EncounterGroup.Setup.FlotillaSetups.Select(flotilla => flotilla.Range + ": " + string.Join(", ", flotilla.Ships.Select(ship => ship.Ship.DesignName))));
	}
}
