using System.Collections.Generic;
using System.IO;
using System.Linq;
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using Xunit;

public class BattleTests {
	/// <summary>Plays until the turn has begun, and the player can end it.</summary>
	private static void PlayTurn(Game game, int turn) {
		TestSetup.PlayUntil(() => game.Turn == turn && Services.GetService<IEndTurnService>().CanEndTurn());
	}

	private static T Window<T>() where T : GuiWindow {
		return Services.GetService<IGuiService>().GetWindow<T>(false);
	}

	/// <summary>The player's click on the plan's card of the plan window.</summary>
	internal static void ClickPlay(AdvancedEncounterPlayModalWindow window, string playName) {
		window.PlayerPlaySelectionTable.Children.Select(card => card.GetComponent<BattlePlayCard>()).First(card => card.GuiBattlePlaySlot.GuiCard.Name == playName).Toggle.Switch();
	}

	[Fact]
	public void FleetsAtWarMeetingAtANodeOpenThePlanWindowWithEachSidesPower() {
		Game game = TestSetup.StartGame(2);
		BattleTests.PlayTurn(game, 0);
		// A new fleet of a scout waits at Sadr, where the Sophons' destroyers are.
		Gui.GetActivePlayerController().PostOrder(new OrderCreateFleetFromShipDesignName(0, EntityActionTests.Node(game, "Sadr").NodePosition, new Dictionary<StaticString, int> { { "UnitedScout", 1 } }));
		BattleTests.PlayTurn(game, 1);

		// The war began, and the Sophons' raiders came to Deneb, where the home guard is.
		AdvancedEncounterPlayModalWindow window = BattleTests.Window<AdvancedEncounterPlayModalWindow>();
		Assert.True(window.Visible);
		Assert.Equal("Deneb", window.Encounter.StarSystemNode.LocalizedName);
		Assert.Same(game.Empires[0], window.PlayerEncounterGroup.Leader.Empire);
		Assert.Equal("Raiders", (string)window.EnemyEncounterGroup.Leader.Fleet.Name);
		// Two scouts (a laser of 10 and a deflector of 10 each) against a corvette (12 and 6).
		Assert.Equal("Home Guard (2 ship(s)), military power 40", window.PlayerBattleGroupInfoPanel.FleetsLabel.Text);
		Assert.Equal("Raiders (1 ship(s)), military power 18", window.EnemyBattleGroupInfoPanel.FleetsLabel.Text);
		Assert.Equal(360f * 40f / 58f - 1f, window.BattlePowerGauge.LeftPowerGauge.MaxAngle, 3);
		Assert.Equal(360f * 18f / 58f - 1f, window.BattlePowerGauge.RightPowerGauge.MaxAngle, 3);
		// The player chooses among the three plans; the enemy, which chose none, takes the first.
		Assert.Equal(new[] { "PlayAssault", "PlayShield", "PlayBarrage" }, window.PlayerPlaySelectionTable.Children.Select(card => (string)card.GetComponent<BattlePlayCard>().GuiBattlePlaySlot.GuiCard.Name));
		Assert.Null(window.PlayerEncounterGroup.Setup.PlayDefinition);
		Assert.Equal("PlayAssault", (string)window.EnemyEncounterGroup.Setup.PlayDefinition.Name);

		// The setup window's next notification shows the battle at Sadr, where the player chooses
		// the shield wall; its previous one shows the first battle again, whose plan is not chosen.
		Encounter deneb = window.Encounter;
		BattleSetupNotificationWindow setup = BattleTests.Window<BattleSetupNotificationWindow>();
		Assert.True(NotificationTests.Control<AgeControlButton>(setup, "NextNotificationButton").Activate());
		Encounter sadr = window.Encounter;
		Assert.Equal("Sadr", sadr.StarSystemNode.LocalizedName);
		Assert.Same(window.NotificationBattleSetup.GetEncounter(), sadr);
		Assert.Equal("Devastator (2 ship(s)), military power 0", window.EnemyBattleGroupInfoPanel.FleetsLabel.Text);
		BattleTests.ClickPlay(window, "PlayShield");
		Assert.True(NotificationTests.Control<AgeControlButton>(setup, "PreviousNotificationButton").Activate());
		Assert.Same(deneb, window.Encounter);
		Assert.Equal("Raiders (1 ship(s)), military power 18", window.EnemyBattleGroupInfoPanel.FleetsLabel.Text);
		Assert.Null(deneb.Groups[0].Setup.PlayDefinition);

		// From the battle at Sadr, the start button starts that battle, with its plan.
		Assert.True(NotificationTests.Control<AgeControlButton>(setup, "NextNotificationButton").Activate());
		Assert.Same(sadr, window.Encounter);
		Assert.True(window.StartBattleButton.GetComponent<AgeControlButton>().Activate());
		Assert.False(window.Visible);
		Assert.Equal("PlayShield", (string)sadr.Groups[0].Setup.PlayDefinition.Name);
		TestSetup.EndGame();
	}

	[Fact]
	public void EachPlanCardShowsARangeIndicatorForEachFlotillaAtItsPlansRange() {
		Game game = TestSetup.StartGame(1);
		BattleTests.PlayTurn(game, 0);
		// A new fleet of a scout joins the home guard at Deneb before the raiders come.
		Fleet homeGuard = game.Empires[0].GetAgency<DepartmentOfDefense>().Fleets[0];
		Gui.GetActivePlayerController().PostOrder(new OrderCreateFleetFromShipDesignName(0, homeGuard.StarSystemNode.NodePosition, new Dictionary<StaticString, int> { { "UnitedScout", 1 } }));
		BattleTests.PlayTurn(game, 1);
		AdvancedEncounterPlayModalWindow window = BattleTests.Window<AdvancedEncounterPlayModalWindow>();
		BattlePlayCard[] cards = window.PlayerPlaySelectionTable.Children.Select(card => card.GetComponent<BattlePlayCard>()).ToArray();

		// Of its long, medium and short dashes, an indicator hides the one of its flotilla's range,
		// where its marker stands.
		Assert.Equal(new[] { "Short Short Medium", "Long Medium Medium", "Long Long Medium" }, cards.Select(card => string.Join(" ", card.FlotillaRangeIndicators.Children.Select(indicator => (GuiShip.ShipEfficiencyRange)indicator.GetComponent<BattlePlayCardRangeIndicator>().Dashes.Children.FindIndex(dash => !dash.Visible)))));
		Assert.Equal("%AdvancedPlayFlotillaOptimalRangeTitle: Short", cards[0].FlotillaRangeIndicators.Children[0].AgeTooltip.Content);
		// The home guard and the new fleet fill a flotilla each; the empty one is dimmed.
		Assert.Equal(new[] { true, true, false }, cards[0].FlotillaRangeIndicators.Children.Select(indicator => indicator.Enable));

		// Sorted to their best range, the scouts fill one flotilla; then the sorting buttons' group is
		// disabled, and a click on one of them is refused: the ships keep their flotilla.
		Assert.True(window.BestRangeSortingButton.GetComponent<AgeControlButton>().Activate());
		TestSetup.PlayUntil(() => !window.Dirty);
		Assert.Equal(new[] { 3, 0, 0 }, window.PlayerEncounterGroup.Setup.FlotillaSetups.Select(flotilla => flotilla.Ships.Count));
		Assert.False(window.BalancedSortingButton.GetComponent<AgeControlButton>().Activate());
		Assert.Equal(new[] { 3, 0, 0 }, window.PlayerEncounterGroup.Setup.FlotillaSetups.Select(flotilla => flotilla.Ships.Count));
		TestSetup.EndGame();
	}

	[Fact]
	public void ChoosingAPlanAndResolvingShowsTheReportWithTheResultTheEncounterComputed() {
		Game game = TestSetup.StartGame(3);
		BattleTests.PlayTurn(game, 1);
		AdvancedEncounterPlayModalWindow window = BattleTests.Window<AdvancedEncounterPlayModalWindow>();
		Encounter encounter = window.Encounter;
		BattleTests.ClickPlay(window, "PlayBarrage");
		Assert.Equal("PlayBarrage", (string)window.SelectedPlayerPlayDefinition.Name);
		Assert.True(window.StartBattleButton.GetComponent<AgeControlButton>().Activate());
		Assert.False(window.Visible);

		// The barrage (25) strikes the corvette's 3 defense; the enemy's assault, which counters it
		// (12 * 1.5 * 1.5), strikes the home guard's 20: the corvette keeps 3 of its 25 health.
		BattleTests.PlayTurn(game, 2);
		BattleReportNotificationWindow report = BattleTests.Window<BattleReportNotificationWindow>();
		Assert.True(report.Visible);
		Assert.Equal(EncounterState.Finished, encounter.State);
		Assert.Equal(7f, encounter.Groups[0].DamageReceived);
		Assert.Equal("Victory", report.BattleTitle.Text);
		Assert.Equal("PlayBarrage", (string)report.PlayerBattlePlayCard.GuiBattlePlaySlot.GuiCard.Name);
		Assert.Equal("0 of 1 ship(s) destroyed, 22 damage taken", report.RightBattleGroupReportPanel.LossesLabel.Text);
		Assert.True(NotificationTests.Control<AgeControlButton>(report, "DismissButton").Activate());

		// The raiders met the home guard again; the shield wall counters their assault.
		Assert.NotSame(encounter, window.Encounter);
		BattleTests.ClickPlay(window, "PlayShield");
		Assert.True(window.StartBattleButton.GetComponent<AgeControlButton>().Activate());
		BattleTests.PlayTurn(game, 3);
		Assert.Equal("1 of 1 ship(s) destroyed, 3 damage taken", report.RightBattleGroupReportPanel.LossesLabel.Text);
		Assert.DoesNotContain(game.Empires[1].GetAgency<DepartmentOfDefense>().Fleets, fleet => (string)fleet.Name == "Raiders");
		// The player played the shield wall in one of its two battles against the Sophons.
		Assert.Equal("%AdvancedPlayPlayerAgainstEmpireSelectionRateTitle: 50%, 50%", report.PlayerBattlePlayCard.Tooltip.Content);
		TestSetup.EndGame();
	}

	[Fact]
	public void AFoughtBattlesSetupAndAGoneBattlesReportShowNoWindowAndLog() {
		Game game = TestSetup.StartGame(3);
		BattleTests.PlayTurn(game, 2);
		IGuiNotificationService notifications = Services.GetService<IGuiNotificationService>();
		NotificationBattleSetup setup = notifications.PlayerEmpireNotifications.OfType<NotificationBattleSetup>().Single();
		NotificationBattleReport battleReport = notifications.PlayerEmpireNotifications.OfType<NotificationBattleReport>().Single();
		BattleReportNotificationWindow report = BattleTests.Window<BattleReportNotificationWindow>();
		Assert.True(report.Visible);
		Assert.Equal("PlayAssault", (string)report.PlayerBattlePlayCard.GuiBattlePlaySlot.GuiCard.Name);

		// The battle of turn 1, fought, has no plan to take: its setup shows no plan window.
		TextWriter error = System.Console.Error;
		StringWriter log = new StringWriter();
		System.Console.SetError(log);
		notifications.ToggleGuiNotification(setup, false);
		Assert.Equal(EncounterState.Finished, battleReport.GetEncounter().State);
		Assert.False(BattleTests.Window<AdvancedEncounterPlayModalWindow>().Visible);
		Assert.Contains("Trying to show a BattleSetupNotificationWindow without any encounter.", log.ToString());

		// The battle of turn 1 is over since the end of turn 2: its notifications went with it.
		BattleTests.PlayTurn(game, 3);
		Assert.Null(battleReport.GetEncounter());
		Assert.Empty(notifications.PlayerEmpireNotifications.OfType<NotificationEncounter>());
		Assert.False(report.Visible);

		notifications.ToggleGuiNotification(battleReport, false);
		System.Console.SetError(error);
		Assert.False(report.Visible);
		Assert.Contains("Trying to show a BattleReportNotificationWindow without any encounter.", log.ToString());
		TestSetup.EndGame();
	}
}
