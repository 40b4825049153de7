using System.IO;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Session;
using UnityEngine;
using Xunit;

public class EndTurnWindowTests {
	/// <summary>Plays until the turn can end and the end turn window has refreshed for it.</summary>
	private static EndTurnWindow PlayTurn(Game game, int turn) {
		EndTurnWindow window = null;
		TestSetup.PlayUntil(() => (window = Services.GetService<IGuiService>().GetWindow<EndTurnWindow>(false)) != null && window.Visible && !window.Dirty && game.Turn == turn && Services.GetService<IEndTurnService>().CanEndTurn());
		return window;
	}

	[Fact]
	public void TheWindowShowsTheTurnAndTheIdleFleetsAndItsButtonEndsTheTurn() {
		Game game = TestSetup.StartGame(2);
		EndTurnWindow window = EndTurnWindowTests.PlayTurn(game, 0);
		Assert.Equal("1", window.TurnLabel.Text);
		Assert.Equal("%EndTurnMainTitle", window.EndTurnTitle.Text);
		// The home guard has nothing to do.
		Assert.Equal("1", window.IdleFleetsCountLabel.Text);
		Assert.True(window.IdleFleetsCountLabel.Visible);
		// The application ends each turn with the window's button, as the player's click.
		window = EndTurnWindowTests.PlayTurn(game, 2);
		Assert.Equal("3", window.TurnLabel.Text);
		// The home guard guards Deneb since this turn.
		Assert.False(window.IdleFleetsCountLabel.Visible);
		TestSetup.EndGame();
	}

	[Fact]
	public void ARefreshWithNoSessionLogsAndKeepsTheWindowUp() {
		Game game = TestSetup.StartGame(1);
		EndTurnWindow window = EndTurnWindowTests.PlayTurn(game, 0);
		// The session service closes its session.
		((Manager)Services.GetService<ISessionService>()).Release();
		TextWriter error = System.Console.Error;
		StringWriter log = new StringWriter();
		System.Console.SetError(log);
		window.Dirty = true;
		EngineLoop.Frame();
		System.Console.SetError(error);
		Assert.Contains("Could not find any session while refreshing the end turn timer.", log.ToString());
		Assert.True(window.Visible);
		Assert.Equal("%EndTurnMainTitle", window.EndTurnTitle.Text);
		TestSetup.EndGame();
	}

	[Fact]
	public void AnUnknownSynchronizationStateShowsItsFallbackText() {
		Game game = TestSetup.StartGame(1);
		EndTurnWindow window = EndTurnWindowTests.PlayTurn(game, 0);
		Assert.Equal("Not synchronized with the other players yet.", window.SyncTooltip.Content);
		// As in a session of several players, the window follows the game's synchronization, which
		// the session's lobby data publish.
		window.SynchronizationService = Services.GetServiceWeakRef<ISynchronizationService>();
		Services.GetService<ISessionService>().Session.SetLobbyData(LobbyData.GameSyncState, SynchronizationState.ChecksumMismatchCoolingOffPeriod.ToString());
		EngineLoop.Frame();
		Assert.Equal("Unknown multiplayer status", window.SyncTooltip.Content);
		Assert.Equal(Color.black, window.SyncIcon.TintColor);
		TestSetup.EndGame();
	}

	[Fact]
	public void AnOrderGivenInATurnLeavesTheButtonEnabledOnceExecuted() {
		Game game = TestSetup.StartGame(3);
		DiplomacyAllianceSidePanel panel = TestSetup.OpenWindow<DiplomacyAllianceSidePanel>();
		TestSetup.PlayUntil(() => panel.AllianceRenameButton.GetComponent<AgeControlButton>().Activate());
		RenameModalWindow rename = ColonyPanelTests.ShownWindow<RenameModalWindow>();
		rename.Type("Accord of Deneb");
		// As the AI players have played, the window has yet to refresh, and the player renames the
		// alliance: the window refreshes while the order is executed.
		EndTurnWindow window = Gui.GuiService.GetWindow<EndTurnWindow>(false);
		TestSetup.PlayUntil(() => window.Dirty && Services.GetService<IEndTurnService>().CanEndTurn());
		int turn = game.Turn;
		Assert.True(rename.ValidateButton.Activate());
		// The application's click ends the turn once the order is executed.
		TestSetup.PlayUntil(() => game.Turn > turn);
		Assert.Equal("Accord of Deneb", panel.InspectedAlliance.LocalizedName);
		TestSetup.EndGame();
	}
}
