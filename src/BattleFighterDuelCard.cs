using Amplitude.Unity.Gui;

/// <summary>
/// The card over the duel of the two sides' fighters in a battle watched, which faces the galaxy
/// screen's camera.
/// </summary>
public class BattleFighterDuelCard : GuiPanel {
	public GuiGalaxyScreen GuiGalaxyScreen { get; set; }
}
