using Amplitude;

/// <summary>
/// What the GUI shows of a population: the symbol that stands for it in a text, its name between
/// brackets.
/// </summary>
public class GuiPopulationDefinition {
	public GuiPopulationDefinition(StaticString populationName) {
		this.SymbolString = "[" + populationName + "]";
	}

	public string SymbolString { get; private set; }
}
