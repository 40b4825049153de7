using Amplitude.Unity.Gui;

/// <summary>
/// The circular gauge of a colony's growth: its population in the middle, and around it the growth
/// stock toward the next population, as its star system's wrapper tells them to the player. The
/// gauge stays empty for another empire's colony.
/// </summary>
public class GrowthCircularGaugeItem : GuiBehaviour {
	public AgePrimitiveLabel PopulationLabel;

	public AgePrimitiveLabel GrowthLabel;

	public void Bind(ColonizedStarSystem colonizedStarSystem) {
		GuiStarSystem guiStarSystem = new GuiStarSystem(colonizedStarSystem.Node, colonizedStarSystem);
		int populationCount = guiStarSystem.GetVisiblePopulationCount(Gui.PlayerEmpire);
		this.PopulationLabel.Text = populationCount < 0 ? null : string.Format("Population {0} / {1}", populationCount, colonizedStarSystem.MaxPopulation);
		this.GrowthLabel.Text = guiStarSystem.RelativeSystemGrowthMax < 0f ? null : string.Format("Growth {0} / {1}, {2:+0;-0} a turn, {3} turn(s) to the next population", guiStarSystem.RelativeSystemGrowthStock, guiStarSystem.RelativeSystemGrowthMax, guiStarSystem.NetSystemGrowth, guiStarSystem.TurnsBeforeChange);
	}

	public void Unbind() {
		this.PopulationLabel.Text = null;
		this.GrowthLabel.Text = null;
	}
}
