using Amplitude.Unity.Gui;

/// <summary>
/// A colony's rebellion: its value against the value at which it breaks out, marked on a gauge
/// from 0 to 100, how it moves each turn, and the turns left before it breaks out.
/// </summary>
public class RebellionGroup : GuiBehaviour {
	public AgePrimitiveLabel RebellionLabel;

	public SimpleGaugeThresholdItem TriggerThreshold;

	public void Refresh(ColonizedStarSystem colonizedStarSystem) {
		DepartmentOfTheInterior departmentOfTheInterior = colonizedStarSystem.Empire.GetAgency<DepartmentOfTheInterior>();
		int turns = DepartmentOfTheInterior.GetTurnBeforeRebellionTriggerIsReached(departmentOfTheInterior);
		this.RebellionLabel.Text = string.Format("Rebellion {0} / {1}, {2:+0;-0} a turn{3}", colonizedStarSystem.RebellionValue, departmentOfTheInterior.GetRebellionTriggerValue(), departmentOfTheInterior.GetRebellionProgressPerTurn(), turns > 0 ? ", " + turns + " turn(s) before it breaks out" : string.Empty);
		this.TriggerThreshold.Bind(departmentOfTheInterior.GetRebellionTriggerValue(), "Rebellion");
	}
}
