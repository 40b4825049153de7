/*
 * Checks the colony side panels and the Gui wrapper classes against games started from the test
 * scenario. ShownWindow steps frames until the Gui service exists and the requested window is
 * visible and no longer dirty, so its labels hold a finished refresh. Several tests then compare
 * those labels with what the rules compute. Each test ends its game with TestSetup.EndGame before
 * returning.
 */
using System.Linq;
using Amplitude.Unity.Framework;
using Xunit;

public class ColonyPanelTests {
	/// <summary>
	/// Returns the window found on the first frame where the condition holds; the service is looked
	/// up again each frame because it may not exist yet when the game starts.
	/// </summary>
	internal static T ShownWindow<T>() where T : Amplitude.Unity.Gui.GuiWindow {
		T window = null;
		TestSetup.PlayUntil(() => {
			window = Gui.GuiService != null ? Gui.GuiService.GetWindow<T>(false) : null;
			return window != null && window.Visible && !window.Dirty;
		});
		return window;
	}

	[Fact]
	public void PanelShowsTheFirstColonysGrowthHappinessAndRebellionAsTheRulesComputeThem() {
		Game game = TestSetup.StartGame(3, "ColonyPopulationSidePanel");
		ColonyPopulationSidePanel panel = ColonyPanelTests.ShownWindow<ColonyPopulationSidePanel>();

		Assert.Same(ColonyTests.Colony(game, 0, "Deneb"), panel.ColonizedStarSystem);
		// Only visible lines are read, so lines the panel has hidden do not show up in the list.
		Assert.Equal(new[] { "AffinityUnitedEmpire: 4", "AffinityGuardians: 1" }, panel.StarSystemPopulationDetails.AgeTransform.Children.Where(line => line.Visible).Select(line => line.GetComponent<Amplitude.Unity.Gui.AgePrimitiveLabel>().Text));
		// The 4 United Empire and 1 Guardians population make the 5 counted here; the next
		// population needs 110 - 20 = 90 more growth, which at +10 a turn gives the 9 turns in the
		// next label.
		Assert.Equal("Population 5 / 7", panel.GrowthGaugeItem.PopulationLabel.Text);
		// The stock (310 at turn 3) lies 20 above the limit of 5 population (290), 110 below that of
		// 6 (400); the planets give 10 a turn.
		Assert.Equal("Growth 20 / 110, +10 a turn, 9 turn(s) to the next population", panel.GrowthGaugeItem.GrowthLabel.Text);
		// A colony's 50, and 4 of the expansion desire drawn for its population: Content, from 40.
		Assert.Equal("Happiness 54: Content", panel.HapinessGroup.HappinessLabel.Text);
		// Threshold markers are placed by PercentLeft, at 0, 40 and 80.
		Assert.Equal(new[] { 0f, 40f, 80f }, panel.HapinessGroup.ThresholdsTable.Children.Select(threshold => threshold.PercentLeft));
		// The empire's rebellion moved 5 at each of the four turns' beginnings, toward 50.
		Assert.Equal("Rebellion 20 / 50, +5 a turn, 6 turn(s) before it breaks out", panel.RebellionGroup.RebellionLabel.Text);
		// The trigger sits at 50 percent of the gauge; from 20 at +5 a turn, (50 - 20) / 5 = 6
		// turns remain, as the label says.
		Assert.Equal(50f, panel.RebellionGroup.TriggerThreshold.AgeTransform.PercentLeft);
		Assert.True(panel.RebellionGroup.TriggerThreshold.SeparatorIcon.Visible);
		TestSetup.EndGame();
	}

	[Fact]
	public void PanelBoundToAnotherEmpiresColonyShowsNoGrowthFigures() {
		Game game = TestSetup.StartGame(0, "ColonyPopulationSidePanel");
		ColonyPopulationSidePanel panel = ColonyPanelTests.ShownWindow<ColonyPopulationSidePanel>();
		ColonizedStarSystem vega = ColonyTests.Colony(game, 1, "Vega");

		// RefreshNow updates the labels at once, without waiting for a frame.
		panel.Bind(vega.Node, vega);
		panel.RefreshNow();
		Assert.Null(panel.GrowthGaugeItem.PopulationLabel.Text);
		Assert.Null(panel.GrowthGaugeItem.GrowthLabel.Text);
		GuiStarSystem guiStarSystem = new GuiStarSystem(vega.Node, vega);
		// The wrapper gives -1 and PopulationChange.None for this other empire's colony, matching
		// the null labels above.
		Assert.Equal(-1f, guiStarSystem.RelativeSystemGrowthStock);
		Assert.Equal(-1, guiStarSystem.TurnsBeforeChange);
		Assert.Equal(PopulationChange.None, guiStarSystem.NextChange);
		TestSetup.EndGame();
	}

	[Fact]
	public void SystemWrapperGivesItsTitlePopulationCountAndDefense() {
		Game game = TestSetup.StartGame(3);
		// Waits until turn 2 has begun and the turn can be ended, so that turn's start has run.
		TestSetup.PlayUntil(() => game.Turn == 2 && Services.GetService<IEndTurnService>().CanEndTurn());
		ColonizedStarSystem deneb = ColonyTests.Colony(game, 0, "Deneb");
		ColonizedStarSystem vega = ColonyTests.Colony(game, 1, "Vega");

		GuiStarSystem guiDeneb = new GuiStarSystem(deneb.Node, deneb);
		// The game's own empire gets the untranslated key %EmpireYouTitle after the name; another
		// empire's colony gets that empire's name, as Vega shows below.
		Assert.Equal("Deneb - %EmpireYouTitle", guiDeneb.Title);
		Assert.Equal(5, guiDeneb.GetVisiblePopulationCount(game.Empires[0]));
		// The Home Guard's guard, begun at turn 2, gives Deneb its 10 defense.
		Assert.Equal(10f, guiDeneb.DefenseStock);

		GuiStarSystem guiVega = new GuiStarSystem(vega.Node, vega);
		Assert.Equal("Vega - Sophons", guiVega.Title);
		// The United Empire gets -1 for Vega's population, while the Sophons, who own it, see 3.
		Assert.Equal(-1, guiVega.GetVisiblePopulationCount(game.Empires[0]));
		Assert.Equal(3, guiVega.GetVisiblePopulationCount(game.Empires[1]));
		Assert.Equal(0f, guiVega.DefenseStock);
		TestSetup.EndGame();
	}

	[Fact]
	public void SkillTreeLinesShowTheHerosCompletionOfEachTree() {
		TestSetup.StartGame(0, "SkillTreeCompletionLine");
		SkillTreeCompletionLine[] lines = ColonyPanelTests.ShownWindow<SidePanelsWindow>().GetComponentsInChildren<SkillTreeCompletionLine>();

		// The hero has every level of the governance tree's skills (3 and 2), and 1 of warfare's 2.
		Assert.Equal(new[] { "Governance", "Warfare" }, lines.Select(line => line.NameLabel.Text));
		Assert.Equal(new[] { "5/5", "1/2" }, lines.Select(line => line.PointsLabel.Text));
		// The bar's PercentRight is the completion share: 5 of 5 gives 100, 1 of 2 gives 50.
		Assert.Equal(new[] { 100f, 50f }, lines.Select(line => line.Stock.AgeTransform.PercentRight));
		// The background is hidden for the completed tree and shown for the one still open.
		Assert.Equal(new[] { false, true }, lines.Select(line => line.Background.Visible));
		TestSetup.EndGame();
	}

	[Fact]
	public void WrappersOfSkillsSpecialNodesAndImprovementsGiveWhatTheGameHolds() {
		Game game = TestSetup.StartGame(0);
		Hero hero = game.Empires[0].GetAgency<DepartmentOfEducation>().Heroes[0];
		GuiSkill[] skills = hero.Skills.Select(skill => new GuiSkill(skill, hero)).ToArray();
		// Level counts from 0: the governance skills held at 3 and 2 levels show 2 and 1, and the
		// warfare skill at 1 level shows 0.
		Assert.Equal(new[] { "HeroSkillTreeGovernance:2", "HeroSkillTreeGovernance:1", "HeroSkillTreeWarfare:0" }, skills.Select(skill => skill.SkillTreeName + ":" + skill.Level));

		// No colony influences the first nebula, which shows white, with no roots; the second shows
		// its influencing empire's leader and colour.
		GuiSpecialNode nebula = new GuiSpecialNode(game.Galaxy.SpecialNodes[0]);
		Assert.Equal("SpecialNodeNebula", nebula.Title);
		Assert.Equal(UnityEngine.Color.white, nebula.Color);
		Assert.Null(nebula.Roots);
		GuiSpecialNode influenced = new GuiSpecialNode(game.Galaxy.SpecialNodes[1]);
		Assert.Equal("SpecialNodeNebula - Sophons", influenced.Title);
		Assert.Equal(game.Empires[1].Color, influenced.Color);

		ColonizedStarSystem deneb = ColonyTests.Colony(game, 0, "Deneb");
		GuiStarSystemImprovement spacePort = new GuiStarSystemImprovement(deneb.StarSystemImprovements.Single());
		Assert.Equal("Space port", spacePort.Title);
		Assert.True(spacePort.IsDestructible);
		// Each Single below needs exactly one definition of its type in the database, or it
		// throws.
		ConstructibleElement[] constructibles = Databases.GetDatabase<ConstructibleElement>().GetValues();
		// The empire spreads through its space roots: no colonization ship comes back; each
		// population gives back 10 money.
		IDecolonizationEffectsProvider decolonization = new GuiStarSystemDecolonizeImprovement(constructibles.OfType<StarSystemDecolonizeImprovementDefinition>().Single());
		Assert.False(decolonization.ProvidesColonizationShip(deneb));
		Assert.Equal("Money:" + deneb.PopulationCount * 10, string.Join(", ", decolonization.GetResources(deneb).Select(resource => resource.First + ":" + resource.Second)));
		GuiStarSystemResourceImprovement trade = new GuiStarSystemResourceImprovement(constructibles.OfType<StarSystemResourceImprovementDefinition>().Single()) { ColonizedStarSystem = deneb };
		Assert.Equal("+50 Money, -1 [AffinityUnitedEmpire]", trade.ResourcesToString);
		TestSetup.EndGame();
	}
}
