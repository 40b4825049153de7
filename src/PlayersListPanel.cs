using System.Linq;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;

/// <summary>
/// The list of the game's players, by the end turn button.
/// </summary>
public class PlayersListPanel : GuiPanel {
	public AgePrimitiveLabel PlayersLabel;
	private IPlayerRepositoryService playerRepositoryService;

	public void OnGameCreated() {
		this.playerRepositoryService = Services.GetService<IPlayerRepositoryService>();
	}

	public void OnGameReleasing() {
		this.playerRepositoryService = null;
	}

	protected override void Refresh() {
		this.PlayersLabel.Text = string.Join("\n", this.playerRepositoryService.Select(player => player.LocalizedName));
	}
}
