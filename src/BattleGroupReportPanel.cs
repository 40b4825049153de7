using System.Linq;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// The report of a side of a battle: its losses, and each of its ships with what became of it, as
/// the enemy's empire sees it.
/// </summary>
public abstract class BattleGroupReportPanel : GuiPanel {
	public AgePrimitiveLabel LossesLabel;

	public AgeTransform ShipsTable;

	public Transform BattleShipItemPrefab;

	protected EncounterGroup EncounterGroup { get; private set; }

	private Empire OtherEmpire { get; set; }

	public void Bind(EncounterGroup encounterGroup, Empire otherEmpire) {
		this.EncounterGroup = encounterGroup;
		this.OtherEmpire = otherEmpire;
	}

	protected override void Refresh() {
		this.LossesLabel.Text = string.Format("{0} of {1} ship(s) destroyed, {2} damage taken", this.EncounterGroup.Setup.Ships.Count(ship => ship.IsDestroyed), this.EncounterGroup.Setup.Ships.Count, this.EncounterGroup.DamageReceived);
		this.ShipsTable.ReserveChildren(this.EncounterGroup.Setup.Ships.Count, this.BattleShipItemPrefab, "BattleShipItem");
		this.ShipsTable.RefreshChildrenIList(this.EncounterGroup.Setup.Ships.Select(ship => new GuiBattleShip(ship, this.EncounterGroup)).ToList(), (tableItem, guiBattleShip, index) => tableItem.GetComponent<BattleShipItem>().Bind(guiBattleShip, this.OtherEmpire));
	}
}
