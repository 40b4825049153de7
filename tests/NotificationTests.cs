/*
 * Drives the notification windows of started scenarios through played turns and reads back their
 * labels, choice items and buttons. Window fetches an existing window from the GUI service, and
 * Control reads a non-public instance property by reflection. Label takes the text of such a
 * control, and PlayTurn plays until the given turn is current and can be ended. The narrative
 * tests open a begun-event notification, wait until the window is visible, not dirty and bound to
 * that notification, then toggle a choice and activate the validate button. The last test
 * redirects the error stream to catch the log of a window given a notification whose event has no
 * quest.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using Xunit;

public class NotificationTests {
	private static T Window<T>() where T : GuiWindow {
		return Services.GetService<IGuiService>().GetWindow<T>(false);
	}

	/// <summary>A control that a notification window binds to a property of its own.</summary>
	internal static T Control<T>(GuiWindow window, string name) {
		// If no property of that name is found, GetProperty returns null and the call throws; the
		// cast also throws if the control is of another type.
		return (T)typeof(NotificationWindow).GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window);
	}

	private static string Label(GuiWindow window, string name) {
		return NotificationTests.Control<AgePrimitiveLabel>(window, name).Text;
	}

	private static void PlayTurn(Game game, int turn) {
		// The turn number alone is not enough, since the turn can become current before its
		// processing lets the player end it.
		TestSetup.PlayUntil(() => game.Turn == turn && Services.GetService<IEndTurnService>().CanEndTurn());
	}

	[Fact]
	public void EachWindowOpensOnItsNotificationWithItsTexts() {
		Game game = TestSetup.StartGame(3);
		NotificationTests.PlayTurn(game, 0);
		NewDownloadableContentNotificationWindow content = NotificationTests.Window<NewDownloadableContentNotificationWindow>();
		Assert.True(content.Visible);
		Assert.Equal(new[] { "Newsletter Hero", "New content available", "A Sophons hero for subscribers." }, new[] { content.TitleLabel.Text, NotificationTests.Label(content, "NotificationTitle"), NotificationTests.Label(content, "NotificationDescription") });
		// The other contents are reached from the window's navigation.
		Assert.Equal(8, Gui.GuiNotificationService.PlayerEmpireNotifications.Count);
		// The unlocked-content window already carries its title even though it is not the visible
		// one.
		Assert.Equal("Mezari Skins", NotificationTests.Window<NewUnlockedContentNotificationWindow>().TitleLabel.Text);

		NotificationTests.PlayTurn(game, 1);
		NarrativeEventBegunNotificationWindow begun = NotificationTests.Window<NarrativeEventBegunNotificationWindow>();
		Assert.True(begun.Visible);
		Assert.Equal("A Distress Signal", NotificationTests.Label(begun, "NotificationTitle"));
		Assert.Equal("UnitedEmpire picks up a distress signal from the edge of its space.", NotificationTests.Label(begun, "NotificationDescription"));
		NotificationTests.PlayTurn(game, 2);
		Assert.Equal("An outpost has grown into a colony: Sadr", NotificationTests.Label(NotificationTests.Window<OutpostToColonyNotificationWindow>(), "NotificationDescription"));
		NotificationTests.PlayTurn(game, 3);
		Assert.Equal("A Distress Signal", NotificationTests.Label(NotificationTests.Window<NarrativeEventCompletedNotificationWindow>(), "NotificationTitle"));
		TestSetup.EndGame();
	}

	[Fact]
	public void ANarrativeChoiceIsConfirmedThroughItsTwoOrdersAndTheQuestMovesOn() {
		Game game = TestSetup.StartGame(4);
		NotificationTests.PlayTurn(game, 3);
		// The derelict's event began as the distress signal's reward came; the window shows it once
		// the player goes to it.
		NotificationNarrativeEventBegun derelict = Gui.GuiNotificationService.PlayerEmpireNotifications.OfType<NotificationNarrativeEventBegun>().Single(notification => notification.HasChoice);
		Gui.GuiNotificationService.ToggleGuiNotification(derelict, true);
		NarrativeEventBegunNotificationWindow window = NotificationTests.Window<NarrativeEventBegunNotificationWindow>();
		// Toggling only schedules a refresh, so the assertions wait for a visible, clean window
		// bound to this notification; otherwise the choice table could still list another event's
		// items.
		TestSetup.PlayUntil(() => window.Visible && !window.Dirty && window.IsBoundTo(derelict));
		EventChoiceItem[] items = window.ChoiceTable.GetChildren<EventChoiceItem>(true).ToArray();
		Assert.Equal(new[] { "Salvage the derelict for its alloys", "Study the derelict's engines" }, items.Select(item => item.TitleLabel.Text));
		Assert.Equal("+10 Science", items[1].EffectsLabel.Text);
		// Validate stays disabled until a choice is toggled.
		Assert.False(window.ValidateButton.Enable);

		float science = game.Empires[0].GetPropertyValue("Science");
		// Switch returns true here; the second item is chosen, the one whose effect label reads
		// +10 Science.
		Assert.True(items[1].Toggle.Switch());
		Assert.True(window.ValidateButton.Activate());
		// Activating only marks the choice as selected on the client; the state becomes Chosen
		// once the quest step records objective set 1 and the dismiss button shows.
		Assert.Equal(NotificationNarrativeEventBegun.ChoiceProcessingState.ChoiceSelected, derelict.ChoiceState);
		TestSetup.PlayUntil(() => derelict.Quest.GetCurrentStep().ChosenObjectiveSetIndex == 1 && NotificationTests.Control<AgeControlButton>(window, "DismissButton").Visible);
		Assert.False(window.ValidateButton.Visible);
		Assert.Equal(NotificationNarrativeEventBegun.ChoiceProcessingState.Chosen, derelict.ChoiceState);
		// Worked example: the Science read before choosing, plus 10 from the chosen effect.
		Assert.Equal(science + 10f, game.Empires[0].GetPropertyValue("Science"));
		NotificationTests.PlayTurn(game, 4);
		Assert.Equal("StepLeaveTheDerelict", derelict.Quest.GetCurrentStep().Name);
		TestSetup.EndGame();
	}

	[Fact]
	public void ANarrativeChoiceCanBeMadeAgainOnceTheServerRejectedItsValidation() {
		Game game = TestSetup.StartGame(5);
		NotificationTests.PlayTurn(game, 3);
		NotificationNarrativeEventBegun[] begun = Gui.GuiNotificationService.PlayerEmpireNotifications.OfType<NotificationNarrativeEventBegun>().ToArray();
		NarrativeEventBegunNotificationWindow window = NotificationTests.Window<NarrativeEventBegunNotificationWindow>();
		Gui.GuiNotificationService.ToggleGuiNotification(begun[1], true);
		TestSetup.PlayUntil(() => window.Visible && !window.Dirty && window.IsBoundTo(begun[1]));
		Assert.True(window.ChoiceTable.GetChildren<EventChoiceItem>(true).First().Toggle.Switch());
		Assert.True(window.ValidateButton.Activate());
		// The player goes to the distress signal before the server answers: the validation that
		// follows the prepared choice is posted for that event's quest, which rejects it.
		Gui.GuiNotificationService.ToggleGuiNotification(begun[0], true);
		NotificationTests.PlayTurn(game, 4);
		Assert.True(window.IsBoundTo(begun[0]) && begun[1].Quest.IsWaitingForUserChoice());
		Gui.GuiNotificationService.ToggleGuiNotification(begun[1], true);
		TestSetup.PlayUntil(() => window.Visible && !window.Dirty && window.IsBoundTo(begun[1]));
		Assert.True(window.ChoiceTable.GetChildren<EventChoiceItem>(true).Last().Toggle.Switch());
		Assert.True(window.ValidateButton.Activate());
		// Choosing the last item this time is recorded on the first step as objective set 1.
		TestSetup.PlayUntil(() => begun[1].Quest.ReadOnlySteps[0].ChosenObjectiveSetIndex == 1);
		TestSetup.EndGame();
	}

	[Fact]
	public void ANarrativeWindowWithoutAQuestHidesItselfAndLogs() {
		Game game = TestSetup.StartGame(1);
		NotificationTests.PlayTurn(game, 0);
		// The window is fetched with true here, and its notification wraps an event whose quest is
		// null.
		NarrativeEventBegunNotificationWindow window = Services.GetService<IGuiService>().GetWindow<NarrativeEventBegunNotificationWindow>(true);
		window.GuiNotification = new NotificationNarrativeEventBegun(new EventQuestBegun(game.Empires[0], null));
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		Services.GetService<IGuiService>().ShowWindow(window, false);
		// Waiting for both loading and some logged text makes sure the window has run its show
		// logic before the error stream is restored.
		TestSetup.PlayUntil(() => window.IsLoaded && log.ToString().Length > 0);
		Console.SetError(error);
		Assert.Contains("without any quest", log.ToString());
		Assert.False(window.Visible);
		TestSetup.EndGame();
	}
}
