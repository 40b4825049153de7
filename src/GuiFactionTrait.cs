/// <summary>
/// What the GUI shows of a faction trait.
/// </summary>
public class GuiFactionTrait : GuiWrapper {
	public GuiFactionTrait(Amplitude.StaticString factionTraitName) : base(factionTraitName) {
	}

	public override string TooltipClass {
		get { return "FactionTrait"; }
	}
}
