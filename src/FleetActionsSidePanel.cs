using Amplitude.Unity.Gui;

/// <summary>
/// The side panel of a fleet's actions, for the player's empire: the toggle of its guard and the
/// button of its super colonization, each of the action definition that the panel names.
/// </summary>
public class FleetActionsSidePanel : SidePanel {
	public string GuardActionName = "InitiateGuardFleetAction";
	public string SuperColonizeActionName = "SuperColonizeFleetAction";
	public EmpireLocalActionToggleGuard GuardToggle;
	public GenericFleetActionButton SuperColonizeButton;

	public override void Load() {
		base.Load();
		this.GuardToggle.Load(this.GuardActionName);
		this.SuperColonizeButton.Load(this.SuperColonizeActionName);
	}

	public void Bind(Fleet fleet) {
		this.GuardToggle.Bind(fleet, Gui.PlayerEmpire);
		this.SuperColonizeButton.Bind(fleet, Gui.PlayerEmpire);
	}

	protected override void Refresh() {
		base.Refresh();
		this.GuardToggle.Refresh();
		this.SuperColonizeButton.Refresh();
	}
}
