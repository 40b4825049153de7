using Amplitude.Unity.Gui;

/// <summary>
/// What the GUI shows of a constructible, with its GUI element.
/// </summary>
public abstract class GuiConstructibleElement : GuiWrapper {
	protected GuiElement guiElement;

	protected GuiConstructibleElement(ConstructibleElement constructible) : base(constructible.Name) {
		this.Constructible = constructible;
		this.guiElement = Gui.GetGuiElement(constructible.Name);
	}

	public ConstructibleElement Constructible { get; private set; }

	public override string TooltipClass {
		get { return "Constructible"; }
	}
}
