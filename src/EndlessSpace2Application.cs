using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Session;
using Cyrotor.Test;
using UnityEngine;
using Coroutine = UnityEngine.Coroutine;

/// <summary>
/// The application, which the engine starts. It creates the application's managers, one of each
/// Manager class of the build, and binds their services; then it launches a game of the scenario
/// with its galaxy view, ends its turns with the end turn window's button, opens the
/// windows that the player opens after the last turn, ends the game with its end-game summary, and
/// at the end releases everything and quits. With the functional tests' setting, it first shows its
/// main menu and plays them there, each on the games that it launches.
/// </summary>
public class EndlessSpace2Application : MonoBehaviour {
	public string ScenarioFile;

	public int Turns;

	/// <summary>The windows that the player opens after the last turn, by their class names.</summary>
	public string[] Windows = new string[0];

	/// <summary>
	/// The command-line setting by which the application, once started, plays the catalog's
	/// functional tests from its main menu before its game.
	/// </summary>
	public const string FunctionalTestsSetting = "-functionalTests";

	/// <summary>The functional tests to play, by name (every one when empty), or null for none.</summary>
	public string[] FunctionalTests;

	/// <summary>Each functional test played, with its failure, or null when it passed.</summary>
	public Dictionary<string, Exception> FunctionalTestResults { get; } = new Dictionary<string, Exception>();

	/// <summary>
	/// The folder of the end-game summaries; it lies beside the program unless set elsewhere.
	/// </summary>
	public static string CloudEndGameSummaryDirectory { get; set; } = Amplitude.Unity.Framework.Path.GetFullPath("Cloud/EndGameSummaries");

	protected IEnumerator Start() {
		Databases.LoadDatatables(Amplitude.Unity.Framework.Path.GetFullPath("Public/Datatables"));
		Manager[] managers = typeof(Manager).Assembly.GetTypes().Concat(typeof(EndlessSpace2Application).Assembly.GetTypes())
			.Where(type => type.IsSubclassOf(typeof(Manager)) && !type.IsAbstract)
			.Select(type => (Manager)this.gameObject.AddComponent(type))
			.ToArray();
		foreach (Coroutine binding in managers.Select(manager => this.StartCoroutine(manager.BindServices())).ToArray()) {
			yield return binding;
		}
		Services.GetService<IGameStatisticsManagementService>().LoadEndGameSummaries();
		if (this.FunctionalTests != null) {
			Gui.GuiService.ShowWindow(Gui.GuiService.GetWindow<MainMenuScreen>(true), false);
			yield return FunctionalTestRunner.Run(FunctionalTestRunner.FindEntries(typeof(TestAutomationCatalog).Assembly).Where(entry => this.FunctionalTests.Length == 0 || this.FunctionalTests.Contains(entry.Name)), this.FunctionalTestResults);
		}
		this.GetComponent<SessionManager>().OpenSession(SessionMode.Single);
		this.GetComponent<SessionManager>().Session.GameClient = this.GetComponent<GameClient>();
		GameManager gameManager = this.GetComponent<GameManager>();
		yield return gameManager.LaunchGame(new GameServer(this.ScenarioFile));
		Game game = (Game)gameManager.Game;
		GameObject galaxyView = new GameObject("GalaxyView");
		this.GetComponent<ViewManager>().CurrentView = galaxyView.AddComponent<GalaxyView>();
		AtlasManager atlasManager = galaxyView.AddComponent<AtlasManager>();
		yield return atlasManager.BindServices(game);
		yield return atlasManager.Load();
		GalaxyEntityFactory galaxyEntityFactory = galaxyView.AddComponent<GalaxyEntityFactory>();
		yield return galaxyEntityFactory.BindServices(game);
		IEndTurnService endTurnService = Services.GetService<IEndTurnService>();
		for (int turn = 0; turn <= this.Turns; turn++) {
			// The player plays a frame of each turn; once the end turn window shows the turn, the
			// player ends it with the window's button, which waits for the window while disabled, and
			// for a battle that plays to have played.
			EndTurnWindow endTurnWindow;
			do {
				yield return null;
				endTurnWindow = Gui.GuiService.GetWindow<EndTurnWindow>(false);
			} while (!endTurnService.CanEndTurn() || endTurnWindow == null || !endTurnWindow.Visible || endTurnWindow.Dirty || EndlessSpace2Application.IsWatchingBattle() || (turn < this.Turns && !endTurnWindow.EndTurnButton.Activate()));
		}
		foreach (string windowName in this.Windows) {
			yield return this.OpenWindow(windowName);
		}
		yield return null;
		// The orders that the player gave in the windows are executed, and a drag that the player
		// holds ends, before the game ends.
		while (!endTurnService.CanEndTurn() || Input.GetMouseButton(0)) {
			yield return null;
		}
		// The game ends after its last turn: its end-game summary is built, and saved.
		new EndGameSummary(game);
		atlasManager.Unload();
		atlasManager.UnbindServices(game);
		galaxyEntityFactory.UnbindServices(game);
		UnityEngine.Object.Destroy(galaxyView);
		gameManager.ReleaseGame();
		foreach (Manager manager in managers) {
			manager.Release();
		}
		UnityEngine.Application.Quit();
	}

	/// <summary>Opens a window as the player's click would, and waits until it has shown.</summary>
	public IEnumerator OpenWindow(string windowName) {
		if (windowName == typeof(SkillTreeCompletionLine).Name) {
			yield return this.ShowSkillTreeCompletionLines();
			yield break;
		}
		if (windowName == typeof(GalaxyEncounter).Name) {
			yield return this.WatchBattle();
			yield break;
		}
		if (windowName == typeof(ShipDesignModalWindow).Name || windowName == typeof(ShipDesignItem).Name) {
			yield return this.EditFirstShipDesign(windowName == typeof(ShipDesignItem).Name);
			yield break;
		}
		Type type = EndlessSpace2Application.FindWindowType(windowName);
		if (type == null) {
			Diagnostics.LogError("No window is named '{0}'.", windowName);
			yield break;
		}
		GuiWindow window = Services.GetService<IGuiService>().GetWindow(type, true);
		if (window is SidePanel) {
			this.BindSidePanel((SidePanel)window);
		}
		if (window is MinorFactionDiplomacyModalWindow) {
			((MinorFactionDiplomacyModalWindow)window).Bind(Gui.Game.Empires.OfType<MinorEmpire>().First());
		}
		Services.GetService<IGuiService>().ShowWindow(window, false);
		while (!window.Visible || window.Dirty) {
			yield return null;
		}
		if (window is MilitaryScreen) {
			yield return this.SelectFirstFleet((MilitaryScreen)window);
		}
	}

	/// <summary>The player selects the first fleet that the military screen lists, whose ships show.</summary>
	private IEnumerator SelectFirstFleet(MilitaryScreen militaryScreen) {
		militaryScreen.FleetsTable.LinesTable.GetChildren<GuiTableLine>(true).First().GetComponentInChildren<GuiTableCell>().ClickButton.Activate();
		militaryScreen.Dirty = true;
		while (militaryScreen.Dirty) {
			yield return null;
		}
	}

	/// <summary>
	/// In the military screen, the player double-clicks the first ship of the selected fleet, or
	/// clicks and double-clicks the first design of the design list, whose editor opens; the run
	/// prints its slots, each with its module, and its palette of modules, which show no text.
	/// </summary>
	private IEnumerator EditFirstShipDesign(bool fromDesignList) {
		MilitaryScreen militaryScreen = Gui.GuiService.GetWindow<MilitaryScreen>(false);
		if (militaryScreen == null || !militaryScreen.Visible) {
			yield return this.OpenWindow(typeof(MilitaryScreen).Name);
			militaryScreen = Gui.GuiService.GetWindow<MilitaryScreen>(false);
		}
		if (fromDesignList) {
			ShipDesignItem designItem = militaryScreen.ShipDesignsPanel.ShipDesignsTable.GetChildren<ShipDesignItem>(true).First();
			designItem.SelectionToggle.Switch();
			designItem.GetComponent<AgeControlDragArea>().DoubleClick();
		} else {
			militaryScreen.ShipsListPanel.ShipsTable.GetChildren<ShipItem>(true).First().GetComponent<AgeControlDragArea>().DoubleClick();
		}
		ShipDesignModalWindow window = Gui.GuiService.GetWindow<ShipDesignModalWindow>(false);
		while (!window.Visible || window.Dirty) {
			yield return null;
		}
		foreach (ShipDesignEditionSlotItem slotItem in window.EditionPanel.SlotsTable.GetChildren<ShipDesignEditionSlotItem>(true)) {
			Console.WriteLine("  Slot {0}: {1}", string.Join(" ", slotItem.GuiSlot.Slot.Definition.RestrictedModuleCategories), slotItem.GuiSlot.Slot.ModuleDefinition != null ? slotItem.GuiSlot.Slot.ModuleDefinition.Name : "-");
		}
		Console.WriteLine("  Modules: " + string.Join(", ", window.EditionPanel.ModulesTable.GetChildren<ShipDesignModuleItem>(true).Select(item => item.ModuleDefinition.Name)));
	}

	/// <summary>The game's window of that class name, if any.</summary>
	public static Type FindWindowType(string windowName) {
		return typeof(EndlessSpace2Application).Assembly.GetTypes().FirstOrDefault(candidate => candidate.Name == windowName && candidate.IsSubclassOf(typeof(GuiWindow)));
	}

	/// <summary>
	/// A side panel shows in the side panels window, bound to what the player looks at: the colony
	/// panel to the player's first colony; the empire's panels to the player's empire, or to the first
	/// other empire for the one that inspects the other empires' effects; the fleet's actions to the
	/// player's first fleet.
	/// </summary>
	private void BindSidePanel(SidePanel sidePanel) {
		if (sidePanel is ColonyPopulationSidePanel) {
			ColonizedStarSystem colonizedStarSystem = Gui.PlayerEmpire.GetAgency<DepartmentOfTheInterior>().ColonizedStarSystems[0];
			((ColonyPopulationSidePanel)sidePanel).Bind(colonizedStarSystem.Node, colonizedStarSystem);
		}
		Empire otherEmpire = Gui.Game.Empires.First(empire => empire != Gui.PlayerEmpire);
		if (sidePanel is DiplomacyAllianceSidePanel) {
			((DiplomacyAllianceSidePanel)sidePanel).Bind(Gui.PlayerGuiEmpire);
		} else if (sidePanel is DiplomacyContextualEffectsSidePanel) {
			((DiplomacyContextualEffectsSidePanel)sidePanel).Bind(Gui.GuiWrapperProviderService.GetGuiEmpire(otherEmpire));
		} else if (sidePanel is EmpireDescriptionSidePanel) {
			((EmpireDescriptionSidePanel)sidePanel).Bind(Gui.PlayerEmpire);
		} else if (sidePanel is NextElectionSidePanel) {
			((NextElectionSidePanel)sidePanel).Bind(Gui.PlayerEmpire.GetAgency<DepartmentOfDomesticAffairs>().Senate);
		} else if (sidePanel is NarrativeEventsSidePanel) {
			((NarrativeEventsSidePanel)sidePanel).BindInspectedEmpire(Gui.PlayerEmpire);
		} else if (sidePanel is FleetActionsSidePanel) {
			((FleetActionsSidePanel)sidePanel).Bind(Gui.PlayerEmpire.GetAgency<DepartmentOfDefense>().Fleets[0]);
		}
		sidePanel.Dirty = true;
		SidePanelsWindow sidePanelsWindow = Gui.GuiService.GetWindow<SidePanelsWindow>(true);
		Gui.GuiService.ShowWindow(sidePanelsWindow, false);
		sidePanelsWindow.ShowSidePanel(sidePanel);
	}

	/// <summary>
	/// The player looks at the skill trees of the player's first hero: a completion line each, in
	/// the side panels window, which shows them.
	/// </summary>
	private IEnumerator ShowSkillTreeCompletionLines() {
		Hero hero = Gui.PlayerEmpire.GetAgency<DepartmentOfEducation>().Heroes[0];
		SidePanelsWindow sidePanelsWindow = Gui.GuiService.GetWindow<SidePanelsWindow>(true);
		GameObject table = new GameObject("SkillTrees");
		table.transform.parent = sidePanelsWindow.transform;
		AgeTransform lines = table.AddComponent<AgeTransform>();
		lines.ReserveChildren(hero.SkillTrees.Length, table.transform, "SkillTreeCompletionLine");
		lines.RefreshChildrenArray(hero.SkillTrees, (line, skillTree, index) => line.GetComponent<SkillTreeCompletionLine>().Refresh(new GuiHero(hero), skillTree));
		sidePanelsWindow.Dirty = true;
		Gui.GuiService.ShowWindow(sidePanelsWindow, false);
		while (!sidePanelsWindow.Visible || sidePanelsWindow.Dirty) {
			yield return null;
		}
	}

	/// <summary>
	/// The player clicks the watch button of the battle report, and watches the battle in the galaxy
	/// view to its end. With no report shown, there is no battle to watch.
	/// </summary>
	private IEnumerator WatchBattle() {
		BattleReportNotificationWindow report = Gui.GuiService.GetWindow<BattleReportNotificationWindow>(false);
		if (report == null || !report.Visible) {
			Diagnostics.LogError("No battle report shows: there is no battle to watch.");
			yield break;
		}
		if (!report.WatchButton.GetComponent<AgeControlButton>().Activate()) {
			Diagnostics.LogError("The battle report shows no watch button: the battle cannot be watched.");
			yield break;
		}
		while (EndlessSpace2Application.IsWatchingBattle()) {
			yield return null;
		}
	}

	/// <summary>Whether a battle plays in the galaxy view for the player to watch.</summary>
	private static bool IsWatchingBattle() {
		return UnityEngine.Object.FindObjectsOfType<GalaxyEncounter>().Any(galaxyEncounter => galaxyEncounter.IsWatching);
	}
}
