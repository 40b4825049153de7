using System.Collections.Generic;
using System.Linq;
using Amplitude;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Gui;
using Xunit;

public class SavedGameTests {
	/// <summary>Plays until the turn has begun, and the player can end it.</summary>
	private static void PlayTurn(Game game, int turn) {
		TestSetup.PlayUntil(() => game.Turn == turn && Services.GetService<IEndTurnService>().CanEndTurn());
	}

	/// <summary>
	/// The empire's properties, descriptors, alliance, relations, contextual diplomacy effects,
	/// running actions, designs and fleets (whether intercepted), populations with their descriptors
	/// and boosts, and colonies with their state, populations, their planets' populations and their
	/// descriptors.
	/// </summary>
	private static string[] GetState(Empire empire) {
		DepartmentOfTheInterior departmentOfTheInterior = empire.GetAgency<DepartmentOfTheInterior>();
		DepartmentOfForeignAffairs departmentOfForeignAffairs = empire.GetAgency<DepartmentOfForeignAffairs>();
		return empire.SimulationObject.Properties.Data.Select(property => property.Name + "=" + property.Value).OrderBy(text => text)
			.Concat(empire.GetSimulationDescriptors().Select(descriptor => (string)descriptor.Name))
			.Concat(Services.GetService<IAllianceRepositoryService>().Where(alliance => alliance == Services.GetService<IAllianceRepositoryService>().FindAllianceOf(empire)).Select(alliance => "Alliance " + alliance.LocalizedName + ": " + string.Join(", ", alliance.Select(member => member.Empire.Name))))
			.Concat(Game.GetGame().Empires.Where(other => other != empire).Select(other => "Relation with " + other.Name + ": " + departmentOfForeignAffairs.GetDiplomaticRelation(other).State.Name))
			.Concat(departmentOfForeignAffairs.ActiveContextualDiplomacyEffects.Select(effect => effect.GetLocalizedContent() + " " + effect.OtherEmpire + " " + effect.Duration))
			.Concat(empire.GetAgency<DepartmentOfLabour>().EntityActions.Select(action => action.ToString()))
			.Concat(empire.GetAgency<DepartmentOfDefense>().AvailableShipDesigns.Select(design => "Design " + design.Name + ": " + string.Join(" ", design.ModuleNames)))
			.Concat(empire.GetAgency<DepartmentOfDefense>().Fleets.Select(fleet => "Fleet " + fleet + (fleet.HasBeenIntercepted ? " (intercepted)" : string.Empty) + " at " + fleet.StarSystemNode + ": " + string.Join(", ", fleet.Ships.Select(ship => ship.DesignName + " (" + string.Join(" ", ship.Sections[0].Modules.Select(module => module.ModuleDefinition.Name)) + ") " + ship.Health))))
			.Concat(departmentOfTheInterior.PopulationsByAffinity.Values.Select(population => population.ToString()))
			.Concat(departmentOfTheInterior.PopulationsByAffinity.Values.Select(population => population.Affinity + ": " + string.Join(", ", population.GetSimulationDescriptors().Select(descriptor => descriptor.Name))))
			.Concat(Game.GetGame().Ancillaries.OfType<PopulationsManager>().Single().PopulationBoosts.Where(boost => boost.EmpireIndex == empire.Index).Select(boost => "Boost of " + boost.PopulationName + ": " + boost.RemainingTurns))
			.Concat(departmentOfTheInterior.ColonizedStarSystems.Select(colony => colony + ": " + string.Join(", ", colony.PopulationsByAffinity.Values) + "; " + string.Join(", ", colony.PlanetsColonized.SelectMany(planet => planet.PopulationsByAffinity.Values))))
			.Concat(departmentOfTheInterior.ColonizedStarSystems.Select(colony => colony + " descriptors: " + string.Join(", ", colony.GetSimulationDescriptors().Select(descriptor => descriptor.Name))))
			.ToArray();
	}

	/// <summary>What the battle report shows: the result, the plans, and each side's losses and ships.</summary>
	private static string[] GetReport(BattleReportNotificationWindow report) {
		return new[] { report.BattleTitle.Text, (string)report.PlayerBattlePlayCard.GuiBattlePlaySlot.GuiCard.Name, (string)report.EnemyBattlePlayCard.GuiBattlePlaySlot.GuiCard.Name, report.LeftBattleGroupReportPanel.LossesLabel.Text, report.RightBattleGroupReportPanel.LossesLabel.Text, report.PlayerBattlePlayCard.Tooltip.Content }
			.Concat(new BattleGroupReportPanel[] { report.LeftBattleGroupReportPanel, report.RightBattleGroupReportPanel }.SelectMany(panel => panel.ShipsTable.GetChildren<BattleShipItem>(true)).Select(ship => ship.Title.Text))
			.ToArray();
	}

	/// <summary>Saves the game, releases it and joins the saved game, until the player can end its turn.</summary>
	private static Game SaveAndJoin(GameManager gameManager) {
		byte[] saved = gameManager.GameServer.SaveGame();
		gameManager.ReleaseGame();
		gameManager.StartCoroutine(gameManager.LaunchGame(new GameServer(saved)));
		TestSetup.PlayUntil(() => Game.GetGame() != null && Services.GetService<IEndTurnService>().CanEndTurn());
		return Game.GetGame();
	}

	/// <summary>The player opens the minor faction Lumeris's window: its button that asks for a quest.</summary>
	private static EmpireActionButtonMinorDiplomacy AskForAQuestButton() {
		return TestSetup.OpenWindow<MinorFactionDiplomacyModalWindow>().ActionsTable.GetChildren<EmpireActionButtonMinorDiplomacy>(true).First();
	}

	/// <summary>
	/// Saved at turn 1, once its orders have run (the war declared; the tribute refused, with its
	/// effects on the systems near the colony that the United Empire founded at turn 0, which holds a
	/// guardian; a quest under way, with its effect on the empire; a population grown, boosted by the
	/// luxury spent, with its desire) and the player asked the minor faction for its quest and
	/// renamed the alliance, and joined again, the game holds what it held and plays on: the turn's
	/// orders are not posted again, the relations, the alliance's name, the colony with its
	/// populations and the minor faction's quest are there, the effects and the boost end on their
	/// turn, and the quest that starts at turn 3 takes a new id; the Sophons' raiders are at Deneb,
	/// where they went, and the battle set up there stands, set up once, and is fought as the turn
	/// ends. Saved and joined again at turn 2, once the player scrapped the scout that the battle
	/// damaged and opened its advanced report, which hides with the released game, an outpost that
	/// became a colony in play is a colony, the guard that began is running, the raiders are gone,
	/// as the battle's report shows until the turn ends, with both scouts, and the home guard has
	/// one scout left; the population's desire of turn 3 replaces that of turn 2. Saved and joined
	/// again at turn 3, once Sadr I was destroyed and Sadr's colony with it, and the player refitted
	/// the home guard to its edited design, Sadr I is destroyed and Sadr no colony, which it does not
	/// become again, and the scouts hold the modules that they held.
	/// </summary>
	[Fact]
	public void AGameSavedAndJoinedAgainHoldsWhatItHeldAndPlaysOn() {
		Game game = TestSetup.StartGame(4);
		GameManager gameManager = (GameManager)Services.GetService<IGameService>();
		SavedGameTests.PlayTurn(game, 0);
		// The United Empire founds a colony at Sheliak, beside the Sophons' Vega, before them.
		StarSystemNode sheliak = game.Galaxy.Constellations.SelectMany(constellation => constellation.StarSystems).First(node => (string)node.Name == "Sheliak");
		Ticket ticket;
		new PlayerController(game.Empires[0], gameManager.GameServer).PostOrder(new OrderColonizeStarSystem(0, sheliak), out ticket, null);
		SavedGameTests.PlayTurn(game, 1);
		EmpireActionButtonMinorDiplomacy ask = SavedGameTests.AskForAQuestButton();
		Assert.True(ask.Button.Activate());
		TestSetup.PlayUntil(() => ask.QuestButton.Visible);
		new PlayerController(game.Empires[0], gameManager.GameServer).PostOrder(new OrderChangeAllianceName(Services.GetService<IAllianceRepositoryService>().First().GUID, "Orion League"), out ticket, null);
		TestSetup.PlayUntil(() => ticket.IsRaised);
		string[] united = SavedGameTests.GetState(game.Empires[0]);
		string[] sophons = SavedGameTests.GetState(game.Empires[1]).Where(text => text.StartsWith("ContextualEffect") || text.StartsWith("Fleet")).ToArray();
		Quest[] quests = Services.GetService<IQuestRepositoryService>().ToArray();
		NotificationBattleSetup setup = Services.GetService<IGuiNotificationService>().PlayerEmpireNotifications.OfType<NotificationBattleSetup>().Single();
		GameEntityGUID battle = setup.GetEncounter().GUID;
		int battlesSetUp = 0;
		Services.GetService<IEventService>().EventRaised += (sender, e) => battlesSetUp += e.RaisedEvent is EventBattleSetup ? 1 : 0;

		Game joined = SavedGameTests.SaveAndJoin(gameManager);
		Assert.Equal(1, joined.Turn);
		// The battle set up at Deneb stands, which its notification shows; none is set up again.
		Assert.Equal(battle, Assert.Single(Services.GetService<IEncounterRepositoryService>().Encounters).GUID);
		Assert.Same(Services.GetService<IEncounterRepositoryService>().Encounters.Single(), setup.GetEncounter());
		Assert.Equal(0, battlesSetUp);
		Assert.Equal(united, SavedGameTests.GetState(joined.Empires[0]));
		// Sheliak I's guardian, in the colony and in the empire, with Deneb II's.
		Assert.Contains("UnitedEmpire's Colony of Sheliak: 1 AffinityGuardians; 1 AffinityGuardians", united);
		Assert.Contains("2 AffinityGuardians", united);
		Assert.Contains("Population=6", united);
		Assert.Contains("Science=60", united);
		Assert.Contains("LuxuryHyperium=0", united);
		Assert.Contains("ContextualEffectTributeRefused (Vega) Sophons 2", united);
		Assert.Contains("Relation with Sophons: DiplomaticRelationStateWar", united);
		Assert.Contains("Alliance Orion League: UnitedEmpire", united);
		Assert.Contains("Boost of AffinityUnitedEmpire: 2", united);
		Assert.Contains(joined.Empires[0].GetAgency<DepartmentOfTheInterior>().ColonizedStarSystems, colony => (string)colony.Node.Name == "Sheliak");
		Assert.Equal(sophons, SavedGameTests.GetState(joined.Empires[1]).Where(text => text.StartsWith("ContextualEffect") || text.StartsWith("Fleet")));
		Assert.Contains("Fleet Raiders at Deneb: SophonsCorvette (ModuleKinetic ModuleArmor) 25", sophons);
		Assert.Same(joined.Empires[1], joined.Empires[0].GetAgency<DepartmentOfForeignAffairs>().ActiveContextualDiplomacyEffects[0].OtherEmpire);
		QuestEffect effect = Assert.Single(joined.Ancillaries.OfType<QuestManager>().Single().QuestEffects);
		Assert.Equal(2, effect.RemainingTurns);
		Assert.True(SavedGameTests.AskForAQuestButton().QuestButton.Visible);

		// Sadr, an outpost in the scenario, became a colony as turn 1 ended: saved and joined at
		// turn 2, it is a colony, which it does not become again.
		SavedGameTests.PlayTurn(joined, 2);
		Ship scrapped = joined.Empires[0].GetAgency<DepartmentOfDefense>().Fleets.Single(fleet => (string)fleet.Name == "Home Guard").Ships.First(ship => ship.Health < 100);
		new PlayerController(joined.Empires[0], gameManager.GameServer).PostOrder(new OrderScrapShips(0, new[] { scrapped.GUID }, false, false, false), out ticket, null);
		TestSetup.PlayUntil(() => ticket.IsRaised);
		united = SavedGameTests.GetState(joined.Empires[0]);
		BattleReportNotificationWindow report = Services.GetService<IGuiService>().GetWindow<BattleReportNotificationWindow>(false);
		string[] reported = SavedGameTests.GetReport(report);
		AdvancedEncounterReportModalWindow advancedReport = Services.GetService<IGuiService>().GetWindow<AdvancedEncounterReportModalWindow>(true);
		Assert.True(report.AdvancedReportButton.GetComponent<AgeControlButton>().Activate());
		Assert.True(advancedReport.Visible);
		int outpostsToColonies = 0;
		Services.GetService<IEventService>().EventRaised += (sender, e) => outpostsToColonies += e.RaisedEvent is EventOutpostToColony ? 1 : 0;
		joined = SavedGameTests.SaveAndJoin(gameManager);
		Assert.Equal(united, SavedGameTests.GetState(joined.Empires[0]));
		Assert.Contains(united, text => text.StartsWith("UnitedEmpire's Colony of Sadr"));
		Assert.Contains(united, text => text.StartsWith("GuardEmpireLocalAction"));
		Assert.Contains("Boost of AffinityUnitedEmpire: 1", united);
		// The battle of turn 1 was fought: the raiders are gone, and a scout took damage, which the
		// player scrapped; the report shows it as it did, and the advanced report of the released
		// game's battle went with that game.
		Assert.False(advancedReport.Visible);
		Assert.DoesNotContain(SavedGameTests.GetState(joined.Empires[1]), text => text.StartsWith("Fleet Raiders"));
		Services.GetService<IGuiNotificationService>().ToggleGuiNotification(Services.GetService<IGuiNotificationService>().PlayerEmpireNotifications.OfType<NotificationBattleReport>().Single(), false);
		TestSetup.PlayUntil(() => !report.Dirty);
		Assert.Equal(reported, SavedGameTests.GetReport(report));
		Assert.Contains("Fleet Home Guard at Deneb: UnitedScout (ModuleLaser ModuleDeflector) 100", united);

		SavedGameTests.PlayTurn(joined, 3);
		// The battle of turn 1 went as turn 2 ended, and its notifications with it.
		Assert.DoesNotContain(Services.GetService<IGuiNotificationService>().PlayerEmpireNotifications.OfType<NotificationEncounter>(), notification => notification.Encounter.GUID == battle);
		// The boost ended; the population holds the desire of the turn, and the guard's income share.
		united = SavedGameTests.GetState(joined.Empires[0]);
		Assert.Contains("AffinityUnitedEmpire: ClassPopulationEmpire, PopulationDesireScience", united);
		Assert.DoesNotContain(united, text => text.StartsWith("Boost"));
		Assert.Contains("Money=155", united);
		Assert.Equal(0, outpostsToColonies);
		Assert.Empty(joined.Empires[0].GetAgency<DepartmentOfForeignAffairs>().ActiveContextualDiplomacyEffects);
		Assert.Empty(joined.Empires[0].GetSimulationDescriptors());
		// The quest's effect gave 20 Science, which it took back; the minor faction's quest, done,
		// gave 10.
		Assert.Equal(50f, joined.Empires[0].GetPropertyValue("Science"));
		Assert.Equal(50f, joined.Empires[0].GetPropertyValue("Prestige"));
		Quest started = Assert.Single(Services.GetService<IQuestRepositoryService>(), candidate => !quests.Any(quest => quest.GUID == candidate.GUID));
		Assert.True((ulong)started.GUID > (ulong)effect.GUID);

		// The player refits the home guard's scouts to their design, edited without its laser.
		ShipDesign scout = joined.Empires[0].GetAgency<DepartmentOfDefense>().AvailableShipDesigns[0];
		Fleet homeGuard = joined.Empires[0].GetAgency<DepartmentOfDefense>().Fleets[0];
		PlayerController playerController = new PlayerController(joined.Empires[0], gameManager.GameServer);
		playerController.PostOrder(new OrderEditShipDesign(0, scout, 0, null), out ticket, null);
		playerController.PostOrder(new OrderRetrofitShips(0, homeGuard.Ships), out ticket, null);
		TestSetup.PlayUntil(() => ticket.IsRaised);
		united = SavedGameTests.GetState(joined.Empires[0]);
		joined = SavedGameTests.SaveAndJoin(gameManager);
		Assert.Equal(united, SavedGameTests.GetState(joined.Empires[0]));
		Assert.Contains("Fleet Home Guard at Deneb: UnitedScout (ModuleDeflector) 100", united);
		Assert.Contains("Design UnitedScout: ModuleDeflector", united);
		Assert.DoesNotContain(united, text => text.Contains("of Sadr"));
		Assert.Equal("PlanetTypeAsteroidField", (string)joined.Galaxy.Constellations.SelectMany(constellation => constellation.StarSystems).SelectMany(node => node.Planets).First(planet => (string)planet.Name == "Sadr I").Type);
		SavedGameTests.PlayTurn(joined, 4);
		Assert.Equal(0, outpostsToColonies);
		TestSetup.EndGame();
	}

	/// <summary>
	/// Guards saved and joined hold as they were: at turn 1 the Sophons bring a fleet to Vega and one
	/// to Sadr, before the United Empire's strike fleet guards Vega, blockading the Sophons' colony,
	/// and its destroyers guard Sadr, whither the Sophons found a colony, which the guard blockades;
	/// the Sophons' fleet from Sadr comes to Deneb, where the home guard's guard intercepts it.
	/// Joined, each colony holds its blockade once, the fleet intercepted is, the one at Vega is not,
	/// and no blockade is told again. At turn 2, once the player retreated from the battle at Deneb
	/// and chose a plan at Vega, joined again, the turn goes on with those battles and the desires
	/// that the populations drew: the home guard, which retreated, takes no blow, and the plan window,
	/// opened again, takes the plan of the joined game's battle at Vega, whose report watches it.
	/// </summary>
	[Fact]
	public void GuardsAndBattlesSavedAndJoinedHoldAsTheyWere() {
		Game game = TestSetup.StartGame("Data/Guards.xml", 3);
		GameManager gameManager = (GameManager)Services.GetService<IGameService>();
		int blockades = 0;
		Services.GetService<IEventService>().EventRaised += (sender, e) => blockades += e.RaisedEvent is EventSystemBlockaded ? 1 : 0;
		SavedGameTests.PlayTurn(game, 1);
		PlayerController united = new PlayerController(game.Empires[0], gameManager.GameServer);
		PlayerController sophons = new PlayerController(game.Empires[1], gameManager.GameServer);
		Ticket ticket;
		sophons.PostOrder(new OrderCreateFleetFromShipDesignName(1, EntityActionTests.Node(game, "Vega").NodePosition, new Dictionary<StaticString, int> { { "SophonsCorvette", 1 } }), out ticket, null);
		sophons.PostOrder(new OrderCreateFleetFromShipDesignName(1, EntityActionTests.Node(game, "Sadr").NodePosition, new Dictionary<StaticString, int> { { "SophonsCorvette", 1 } }), out ticket, null);
		TestSetup.PlayUntil(() => ticket.IsRaised);
		EntityActionDefinition definition = EntityActionDefinition.GetEntityActionDefinition("InitiateGuardFleetAction");
		foreach (Fleet guard in game.Empires[0].GetAgency<DepartmentOfDefense>().Fleets.Skip(1)) {
			united.PostOrder(new OrderEntityAction(0, definition, guard, definition.BuildEntityActionContext(guard, guard.StarSystemNode)), out ticket, null);
		}
		sophons.PostOrder(new OrderMoveFleet(1, game.Empires[1].GetAgency<DepartmentOfDefense>().Fleets[1], EntityActionTests.Node(game, "Deneb")), out ticket, null);
		sophons.PostOrder(new OrderColonizeStarSystem(1, EntityActionTests.Node(game, "Sadr")), out ticket, null);
		TestSetup.PlayUntil(() => ticket.IsRaised);
		Assert.Equal(2, blockades);
		string[][] states = game.Empires.Select(SavedGameTests.GetState).ToArray();
		Assert.Contains(states[1], text => text.StartsWith("Fleet Fleet") && text.Contains("(intercepted) at Deneb"));
		Assert.Contains(states[1], text => text.StartsWith("Fleet Fleet") && text.Contains(" at Vega"));
		Assert.Contains("Sophons's Colony of Sadr descriptors: ClassColonizedStarSystem, StarSystemGuardBlockaded", states[1]);

		Game joined = SavedGameTests.SaveAndJoin(gameManager);
		Assert.Equal(states, joined.Empires.Select(SavedGameTests.GetState));
		SavedGameTests.PlayTurn(joined, 2);
		Assert.Equal(0, EntityActionTests.Node(joined, "Vega").GuardingEmpireIndex);
		Assert.Equal(2, blockades);

		// At turn 2 the home guard retreats from the battle at Deneb, and the strike fleet plays the
		// shield wall in that at Vega: saved and joined, the two battles stand, and are fought so.
		AdvancedEncounterPlayModalWindow window = Services.GetService<IGuiService>().GetWindow<AdvancedEncounterPlayModalWindow>(false);
		Encounter deneb = window.Encounter;
		Gui.GetActivePlayerController().PostOrder(new OrderSetEncounterContendersMode(deneb.GUID, window.PlayerEncounterGroup.Index, 0, EncounterMode.Retreat));
		Assert.True(NotificationTests.Control<AgeControlButton>(Services.GetService<IGuiService>().GetWindow<BattleSetupNotificationWindow>(false), "NextNotificationButton").Activate());
		Encounter vega = window.Encounter;
		BattleTests.ClickPlay(window, "PlayShield");
		TestSetup.PlayUntil(() => Services.GetService<IEndTurnService>().CanEndTurn());
		states = joined.Empires.Select(SavedGameTests.GetState).ToArray();
		joined = SavedGameTests.SaveAndJoin(gameManager);
		Assert.Equal(states, joined.Empires.Select(SavedGameTests.GetState));
		Assert.Equal(new[] { deneb.GUID, vega.GUID }, Services.GetService<IEncounterRepositoryService>().Encounters.Select(encounter => encounter.GUID));
		// The plan window went with the released game: opened again from the setup notification of
		// Vega, it shows the joined game's battle with its plan, and the barrage that the player
		// clicks is the plan that it is fought with; it hides as that battle starts.
		Assert.False(window.Visible);
		Services.GetService<IGuiNotificationService>().ToggleGuiNotification(Services.GetService<IGuiNotificationService>().PlayerEmpireNotifications.OfType<NotificationBattleSetup>().Single(setup => setup.Encounter.GUID == vega.GUID), false);
		Assert.Same(Services.GetService<IEncounterRepositoryService>().Encounters.ElementAt(1), window.Encounter);
		Assert.Equal("PlayShield", (string)window.SelectedPlayerPlayDefinition.Name);
		BattleTests.ClickPlay(window, "PlayBarrage");
		SavedGameTests.PlayTurn(joined, 3);
		Assert.False(window.Visible);
		Assert.Contains(SavedGameTests.GetState(joined.Empires[0]), text => text.StartsWith("Fleet Home Guard at Deneb: UnitedScout (ModuleLaser ModuleDeflector) 100"));
		Assert.Contains(SavedGameTests.GetState(joined.Empires[1]), text => text.StartsWith("Fleet Fleet") && text.EndsWith("at Deneb: SophonsCorvette (ModuleKinetic ModuleArmor) 25"));
		Assert.Equal("PlayBarrage", (string)Services.GetService<IEncounterRepositoryService>().Encounters.ElementAt(1).Groups[0].PlayDefinition.Name);
		// Its report watches it in the galaxy view, whose objects followed the joined games (under the
		// view's camera, which the engine's scene would hold).
		GalaxyViewCamera camera = new UnityEngine.GameObject("Camera").AddComponent<GalaxyViewCamera>();
		BattleReportNotificationWindow report = Services.GetService<IGuiService>().GetWindow<BattleReportNotificationWindow>(false);
		Services.GetService<IGuiNotificationService>().ToggleGuiNotification(Services.GetService<IGuiNotificationService>().PlayerEmpireNotifications.OfType<NotificationBattleReport>().Single(notification => notification.Encounter.GUID == vega.GUID), false);
		TestSetup.PlayUntil(() => !report.Dirty);
		Assert.True(report.WatchButton.GetComponent<AgeControlButton>().Activate());
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<GalaxyEncounter>(), battle => battle.IsWatching);
		TestSetup.EndGame();
		UnityEngine.Object.Destroy(camera.gameObject);
	}

	/// <summary>
	/// Sadr I's guardian, which joined the Sophons' colony founded in play, counts once for each
	/// empire in a game saved and joined; Sadr II, destroyed, is not the colony's again.
	/// </summary>
	[Fact]
	public void TheGuardiansCountOnceInAGameSavedAndJoined() {
		Game game = TestSetup.StartGame("Data/Guardians.xml", 4);
		SavedGameTests.PlayTurn(game, 2);
		Assert.Equal(new[] { 1f, 1f }, game.Empires.Select(empire => empire.GetPropertyValue("GlobalGuardiansCount")));

		Game joined = SavedGameTests.SaveAndJoin((GameManager)Services.GetService<IGameService>());
		Assert.Equal(new[] { 1f, 1f }, joined.Empires.Select(empire => empire.GetPropertyValue("GlobalGuardiansCount")));

		SavedGameTests.PlayTurn(joined, 4);
		Assert.Equal(new[] { 0 }, joined.Empires[1].GetAgency<DepartmentOfTheInterior>().ColonizedStarSystems.Single().PlanetsColonized.Select(planet => planet.Orbit));
		joined = SavedGameTests.SaveAndJoin((GameManager)Services.GetService<IGameService>());
		Assert.Equal(new[] { 0 }, joined.Empires[1].GetAgency<DepartmentOfTheInterior>().ColonizedStarSystems.Single().PlanetsColonized.Select(planet => planet.Orbit));
		TestSetup.EndGame();
	}
}
