using System;
using System.IO;
using System.Linq;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using Xunit;

public class SidePanelTests {
	private static string[] Labels<T>(AgeTransform table, Func<T, AgePrimitiveLabel> label) {
		return table.GetChildren<T>(true).Select(item => label(item).Text).ToArray();
	}

	[Fact]
	public void EachPanelShowsThePlayersEmpireAsTheRulesHoldIt() {
		Game game = TestSetup.StartGame(3, "DiplomacyAllianceSidePanel", "EmpireDescriptionSidePanel", "NextElectionSidePanel", "NarrativeEventsSidePanel");
		DiplomacyAllianceSidePanel alliance = ColonyPanelTests.ShownWindow<DiplomacyAllianceSidePanel>();
		Assert.Equal("Cygnus Accord", alliance.AllianceNameLabel.Text);
		Assert.Equal("%DiplomacySideAllianceNameDescription: Cygnus Accord, \n- %EmpireYouTitle", alliance.AllianceTooltip.Content);
		Assert.False(alliance.FactionPactGroup.Visible);

		EmpireDescriptionSidePanel description = ColonyPanelTests.ShownWindow<EmpireDescriptionSidePanel>();
		Assert.Equal(new[] { "President %EmpireYouTitle", "United Empire", "Imperial", "AffinityUnitedEmpire" }, new[] { description.LeaderLabel.Text, description.FactionLabel.Text, description.AffinityLabel.Text, description.MajorPopulationLabel.Text });
		Assert.Equal(new[] { "Imperial Citizens" }, SidePanelTests.Labels<AgePrimitiveLabel>(description.TraitsList, label => label));

		// The republic's first election was at turn 0, the next comes at turn 5; the survey costs 10,
		// and 5 for Deneb, the empire's one system since Sadr I was destroyed.
		NextElectionSidePanel election = ColonyPanelTests.ShownWindow<NextElectionSidePanel>();
		Assert.Equal("%TurnsBeforeNextElectionTitle: 2", election.TurnsBeforeNextElectionLabel.Text);
		Assert.Equal(new[] { "Campaign" }, SidePanelTests.Labels<ElectionActionToggle>(election.ElectionActionsTable, toggle => toggle.TitleLabel));
		Assert.Equal("%SenateScreenSurveyLabelText: 15", election.SurveyLabel.Text);

		// The derelict's event waits for the player's choice; the distress signal is over.
		NarrativeEventsSidePanel events = ColonyPanelTests.ShownWindow<NarrativeEventsSidePanel>();
		Assert.Equal(new[] { "The Derelict" }, SidePanelTests.Labels<ActiveEventItem>(events.ActiveEventsTable, item => item.TitleLabel));
		Assert.False(events.NoActiveEventsGroup.Visible);
		// An event written in the empire's journal asks for the panel's refresh.
		Quest derelict = Services.GetService<IQuestRepositoryService>().Single(quest => (string)quest.QuestDefinition.Name == "NarrativeEventDerelictShip");
		game.Empires[0].GetAgency<DepartmentOfInternalAffairs>().QuestJournal.Write(derelict);
		Assert.True(events.Dirty);
		TestSetup.EndGame();
	}

	[Fact]
	public void ContextualEffectsPanelListsEachEffectOfTheOtherEmpire() {
		Game game = TestSetup.StartGame(1, "DiplomacyContextualEffectsSidePanel");
		DiplomacyContextualEffectsSidePanel panel = ColonyPanelTests.ShownWindow<DiplomacyContextualEffectsSidePanel>();

		// The Sophons refused the tribute at turn 1: its effect lasts 2 turns on their side.
		ActiveContextualDiplomacyEffect effect = Assert.Single(game.Empires[1].GetAgency<DepartmentOfForeignAffairs>().ActiveContextualDiplomacyEffects);
		Assert.Equal(2, effect.Duration);
		Assert.Equal(new[] { effect.GetLocalizedContent() }, SidePanelTests.Labels<AgePrimitiveLabel>(panel.EffectsTable, label => label));
		TestSetup.EndGame();
	}

	[Fact]
	public void APanelWithoutAnInspectedEmpireLogsAndShowsNothing() {
		TestSetup.StartGame(1);
		DiplomacyAllianceSidePanel panel = Gui.GuiService.GetWindow<DiplomacyAllianceSidePanel>(true);
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		panel.RefreshNow();
		Console.SetError(error);
		Assert.Contains("Trying to refresh DiplomacyAllianceSidePanel without any InspectedGuiEmpire", log.ToString());
		Assert.Null(panel.AllianceNameLabel.Text);
		TestSetup.EndGame();
	}

	[Fact]
	public void AnEmptyAllianceNameIsRefusedAndANewNameGoesThroughTheOrders() {
		TestSetup.StartGame(10);
		DiplomacyAllianceSidePanel panel = TestSetup.OpenWindow<DiplomacyAllianceSidePanel>();
		TestSetup.PlayUntil(() => panel.AllianceRenameButton.GetComponent<AgeControlButton>().Activate());
		RenameModalWindow rename = ColonyPanelTests.ShownWindow<RenameModalWindow>();
		Assert.Equal("Cygnus Accord", rename.InputLabel.Text);

		rename.Type(string.Empty);
		Assert.Equal("RenameEmpty", rename.FailureLabel.Text);
		Assert.False(rename.ValidateButton.Activate());

		rename.Type("Accord of Deneb");
		Assert.True(rename.ValidateButton.Activate());
		TestSetup.PlayUntil(() => panel.InspectedAlliance.LocalizedName == "Accord of Deneb" && !panel.Dirty);
		Assert.Equal("Accord of Deneb", panel.AllianceNameLabel.Text);
		Assert.False(rename.Visible);
		TestSetup.EndGame();
	}

	[Fact]
	public void TheSurveyIsPaidInEmpirePointsThroughTheOrdersOnceATurn() {
		Game game = TestSetup.StartGame(10);
		NextElectionSidePanel panel = TestSetup.OpenWindow<NextElectionSidePanel>();
		int turn = game.Turn;
		Assert.True(panel.SurveyButton.Enable);

		// Before turn 3, the empire holds Deneb and Sadr: the survey costs 10 and 5 for each.
		Assert.True(panel.SurveyButton.GetComponent<AgeControlButton>().Activate());
		Assert.False(panel.SurveyButton.Enable);
		Assert.Equal(turn, panel.Senate.SurveyTurn);
		TestSetup.PlayUntil(() => game.Empires[0].GetPropertyValue("EmpirePoint") == 20f);
		// The survey can be made again once the next turn begins.
		TestSetup.PlayUntil(() => panel.SurveyButton.Enable);
		Assert.Equal(turn + 1, game.Turn);
		TestSetup.EndGame();
	}

	[Fact]
	public void TheSurveyOpensAsTheEmpireGainsThePointsItLackedInTheSameTurn() {
		Game game = TestSetup.StartGame(10);
		NextElectionSidePanel panel = TestSetup.OpenWindow<NextElectionSidePanel>();
		int turn = game.Turn;
		// The empire spends 30 of its 40 points, short of the survey's 20, then takes them back.
		foreach (float amount in new[] { -30f, 30f }) {
			Gui.GetActivePlayerController().PostOrder(new OrderTransferResource(0, "EmpirePoint", amount));
			TestSetup.PlayUntil(() => game.Empires[0].GetPropertyValue("EmpirePoint") == 10f + Math.Max(amount, 0f));
			panel.RefreshNow();
			Assert.Equal(amount > 0f, panel.SurveyButton.Enable);
		}
		Assert.Equal("%SenateScreenSurveyTooltip", panel.SurveyButton.AgeTooltip.Content);
		Assert.Equal(turn, game.Turn);
		// Once the turn is ended, a refresh leaves the survey shut until the next turn begins.
		Type state = null;
		Services.GetService<IEndTurnService>().GameClientStateChange += (sender, e) => state = e.GameClientStateType;
		TestSetup.PlayUntil(() => state == typeof(GameClientState_Turn_FinishedAndLocked));
		panel.RefreshNow();
		Assert.False(panel.SurveyButton.Enable);
		TestSetup.EndGame();
	}

	[Fact]
	public void MinorDiplomacyButtonsAskForAQuestAndAssimilateThroughTheOrders() {
		Game game = TestSetup.StartGame(10);
		Empire united = game.Empires[0];
		MinorEmpire lumeris = (MinorEmpire)game.Empires[2];
		MinorFactionDiplomacyModalWindow window = TestSetup.OpenWindow<MinorFactionDiplomacyModalWindow>();
		EmpireActionButtonMinorDiplomacy[] buttons = window.ActionsTable.GetChildren<EmpireActionButtonMinorDiplomacy>(true).ToArray();
		Assert.Equal(new[] { "Ask for a quest", "Assimilate" }, buttons.Select(button => button.TitleLabel.Text));
		Assert.Equal(new[] { "%NegotiationModalWindowTermFreeCostTitle", "100 Money" }, buttons.Select(button => button.CostLabel.Text));
		Assert.Equal("Industrialists +10", buttons[1].PoliticalImpact.ImpactLabel.Text);

		// The minor faction gives its quest, which the button shows once it has begun.
		Assert.True(buttons[0].Button.Activate());
		TestSetup.PlayUntil(() => buttons[0].QuestButton.Visible && !window.Dirty);
		Assert.Equal("The Envoy", buttons[0].TitleLabel.Text);
		Assert.Equal("Escort the envoy home", buttons[0].DescriptionLabel.Text);

		// The assimilation, once confirmed, closes the window; the faction is the empire's, and no
		// action toward it is offered any more.
		Assert.True(buttons[1].Button.Activate());
		MessageBox question = ColonyPanelTests.ShownWindow<MessageBox>();
		Assert.Equal("Assimilate this minor faction? It cannot be undone.", question.MessageLabel.Text);
		Assert.True(question.OkButton.Activate());
		TestSetup.PlayUntil(() => lumeris.AssimilatingEmpire == united);
		Assert.Contains(united.GetSimulationDescriptors(), descriptor => (string)descriptor.Name == "MinorFactionAssimilated");
		Assert.False(window.Visible);
		window.RefreshNow();
		Assert.All(buttons, button => Assert.False(button.AgeTransform.Visible));
		TestSetup.EndGame();
	}
}
