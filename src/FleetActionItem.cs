using Amplitude.Unity.Gui;

/// <summary>
/// The item of a fleet action control: the action's title, the toggle or the button that starts it,
/// and the groups that tell its cost in action points or the executions left.
/// </summary>
public class FleetActionItem : GuiBehaviour {
	public AgePrimitiveLabel TitleLabel;
	public AgeControlToggle Toggle;
	public AgeControlButton Button;
	public AgeTransform ActionPointGroup;
	public AgeTransform ExecutionStockGroup;

	public void SetEnable(bool enable) {
		this.Toggle.Enable = enable;
		this.Button.Enable = enable;
	}
}
