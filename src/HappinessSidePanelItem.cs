using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// A colony's happiness: its value and status, over a gauge from 0 to 100 that marks where each
/// happiness status begins.
/// </summary>
public class HappinessSidePanelItem : GuiBehaviour {
	public AgePrimitiveLabel HappinessLabel;

	public AgeTransform ThresholdsTable;

	public Transform ThresholdPrefab;

	public void Refresh(ColonizedStarSystem colonizedStarSystem) {
		HappinessStatusDefinition status = colonizedStarSystem.CurrentHappinessStatus;
		this.HappinessLabel.Text = string.Format("Happiness {0}{1}", colonizedStarSystem.GetPropertyValue(SimulationProperties.StarSystem.Happiness), status != null ? ": " + Gui.GetTitle(status.Name) : string.Empty);
		HappinessStatusDefinition[] statuses = Databases.GetDatabase<HappinessStatusDefinition>().GetValues();
		this.ThresholdsTable.ReserveChildren(statuses.Length, this.ThresholdPrefab, "Threshold");
		this.ThresholdsTable.RefreshChildrenArray(statuses, (item, threshold, index) => item.GetComponent<SimpleGaugeThresholdItem>().Bind(threshold.Threshold, "Happiness"));
	}
}
