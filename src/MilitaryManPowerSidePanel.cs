using Amplitude.Unity.Gui;

/// <summary>
/// The side panel of the military screen that shows the inspected empire's manpower.
/// </summary>
public class MilitaryManPowerSidePanel : SidePanel {
	public AgePrimitiveLabel ManPowerLabel;

	private Empire inspectedEmpire;

	public void Bind(Empire inspectedEmpire) {
		this.inspectedEmpire = inspectedEmpire;
		this.Dirty = true;
	}

	public void Unbind() {
		this.inspectedEmpire = null;
	}

	protected override void Refresh() {
		this.ManPowerLabel.Text = Gui.Localize("%MilitarySideManPowerDescription", this.inspectedEmpire.GetPropertyValue(SimulationProperties.Empire.Manpower));
	}
}
