/// <summary>
/// What the GUI shows of a government: also how it titles its leader.
/// </summary>
public class GuiGovernment : GuiWrapper {
	public GuiGovernment(Amplitude.StaticString governmentName) : base(governmentName) {
	}

	public override string TooltipClass {
		get { return "Government"; }
	}

	public string LeaderFormat(ActiveGovernment activeGovernment) {
		return activeGovernment.Definition.LeaderFormat;
	}
}
