using System.Collections;
using Amplitude.Unity.Gui;

/// <summary>
/// The base of the game's screens: a window with its side panels window, which tells the screen
/// (OnPlayerEmpireChanged) of the player's empire once the game has set it.
/// </summary>
public abstract class GuiScreen : GuiWindow {
	protected SidePanelsWindow sidePanelsWindow;

	protected override IEnumerator Load() {
		yield return base.Load();
		this.sidePanelsWindow = Gui.GuiService.GetWindow<SidePanelsWindow>(true);
	}

	protected override IEnumerator OnGameCreated() {
		yield return base.OnGameCreated();
		this.gameObject.SendMessage("OnPlayerEmpireChanged", Gui.PlayerEmpire);
	}
}
