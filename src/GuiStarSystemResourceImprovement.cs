/*
 * Wraps a resource-granting star system improvement definition. The constructor copies the
 * resource description from its GUI element, asserting that element is of the expected type.
 * ResourcesToString localizes that text, filling in a population symbol when the element uses one.
 */
using Amplitude;
using UnityEngine;

public class GuiStarSystemResourceImprovement : GuiConstructibleElement, IResourcesProvider {
    private string resourcesToString;

    public GuiStarSystemResourceImprovement(StarSystemResourceImprovementDefinition improvementDefinition)
        : base(improvementDefinition) {
        var improvementGuiElement = base.guiElement as StarSystemResourceImprovementGuiElement;
        Gui.AssertNotNull(improvementGuiElement);
        this.resourcesToString = improvementGuiElement.ResourcesDescription;
    }

    #region Properties

    public ColonizedStarSystem ColonizedStarSystem {
        get; set;
    }

    public string ResourcesToString {
        get {
            StarSystemResourceImprovementGuiElement improvementGuiElement = base.guiElement as StarSystemResourceImprovementGuiElement;
            if (improvementGuiElement.HasVariablePopulationSymbol) {
                // Used as the fallback symbol when there is no colony, no population to remove
                // first, or no GUI definition for its affinity.
                string symbolString = "[population]";
                if (this.ColonizedStarSystem != null) {
                    Population population = this.ColonizedStarSystem.GetPopulationToRemoveFirst();
                    if (population != null) {
                        GuiPopulationDefinition guiPopulationDefinition = Gui.GuiWrapperProviderService.GetGuiPopulationDefinition(population.AffinityName);
                        if (guiPopulationDefinition != null) {
                            symbolString = guiPopulationDefinition.SymbolString;
                        }
                    }
                }
                // The symbol is passed as the localization argument, so the population that would
                // be removed first sets what the text shows.
                return Gui.Localize(this.resourcesToString, symbolString);
            } else {
                return Gui.Localize(this.resourcesToString);
            }
        }
    }

    #endregion
}
