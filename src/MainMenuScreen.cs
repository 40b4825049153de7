using System.Collections;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Gui;

/// <summary>
/// The application's main menu, whence the player launches or loads a game: it shows while no game
/// runs, hiding when a game has loaded and showing again when it is released. Its art is a blank
/// placeholder.
/// </summary>
public class MainMenuScreen : GuiWindow {
	private IGameService gameService;

	protected override IEnumerator Load() {
		yield return base.Load();
		this.gameService = Services.GetService<IGameService>();
		this.gameService.GameChange += this.GameService_GameChange;
	}

	protected override void Unload() {
		this.gameService.GameChange -= this.GameService_GameChange;
		base.Unload();
	}

	private void GameService_GameChange(object sender, GameChangeEventArgs e) {
		if (e.Action == GameChangeAction.Load) {
			Gui.GuiService.HideWindow(this, true);
		} else if (e.Action == GameChangeAction.Releasing) {
			Gui.GuiService.ShowWindow(this, true);
		}
	}
}
