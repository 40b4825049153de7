using System.Linq;
using Amplitude.Unity.Gui;

/// <summary>
/// A side of a battle: its empire, and its fleets with their ships and its military power (before
/// the battle, as set up; after it, what is left).
/// </summary>
public class BattleGroupInfoPanel : GuiPanel {
	public AgePrimitiveLabel EmpireLabel;

	public AgePrimitiveLabel FleetsLabel;

	private EncounterGroup EncounterGroup { get; set; }

	public void Bind(EncounterGroup encounterGroup) {
		this.EncounterGroup = encounterGroup;
	}

	public void Unbind() {
		this.EncounterGroup = null;
	}

	protected override void Refresh() {
		this.EmpireLabel.Text = this.EncounterGroup.Leader.DisplayedEmpire.LocalizedName;
		float militaryPower = GuiBattleHelpers.GetMilitaryPower(this.EncounterGroup, this.EncounterGroup.Encounter.State == EncounterState.Setup, true);
		this.FleetsLabel.Text = string.Join(", ", this.EncounterGroup.Contenders.Select(contender => string.Format("{0} ({1} ship(s))", contender.Fleet, contender.Fleet.ShipsCount))) + ", military power " + militaryPower;
	}
}
