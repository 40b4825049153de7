using Amplitude;

/// <summary>
/// What the GUI shows of a population: the symbol that stands for it in a text, its name between
/// brackets; its title, which may follow its symbol, and its description.
/// </summary>
public class GuiPopulationDefinition {
	private readonly StaticString name;

	public GuiPopulationDefinition(StaticString populationName) {
		this.name = populationName;
		this.SymbolString = "[" + populationName + "]";
	}

	public string Description {
		get { return Gui.GetDescription(this.name); }
	}

	public string GetFullTitle(bool withSymbol, bool localize) {
		string title = localize ? Gui.GetLocalizedTitle(this.name) : Gui.GetTitle(this.name);
		return withSymbol ? this.SymbolString + " " + title : title;
	}

	public string SymbolString { get; private set; }
}
