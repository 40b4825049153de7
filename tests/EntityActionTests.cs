using System.Collections.Generic;
using System.Linq;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using UnityEngine;
using Xunit;

public class EntityActionTests {
	private static GameServer GameServer {
		get { return ((GameManager)Services.GetService<IGameService>()).GameServer; }
	}

	internal static StarSystemNode Node(Game game, string name) {
		return game.Galaxy.Constellations.SelectMany(constellation => constellation.StarSystems).First(node => (string)node.Name == name);
	}

	/// <summary>Posts the order of the empire's entity action, and plays until the server has executed it.</summary>
	private static Ticket Post(Game game, int empireIndex, string definitionName, Fleet fleet, object target) {
		EntityActionDefinition definition = EntityActionDefinition.GetEntityActionDefinition(definitionName);
		Ticket ticket;
		new PlayerController(game.Empires[empireIndex], EntityActionTests.GameServer).PostOrder(new OrderEntityAction(empireIndex, definition, fleet, definition.BuildEntityActionContext(fleet, target)), out ticket, null);
		TestSetup.PlayUntil(() => ticket.IsRaised && !EntityActionTests.GameServer.HasPendingOrders);
		return ticket;
	}

	/// <summary>Gives the owner a route of Money through the nodes, which the guard on the second counts as its turn ends.</summary>
	private static void AddTradingRoute(Game game, Empire owner, float money, params string[] path) {
		GameNode[] nodes = path.Select(name => (GameNode)EntityActionTests.Node(game, name)).ToArray();
		ResourceIncome income = new ResourceIncome();
		income.AddItem(new ResourceIncomeItem("Money", money));
		owner.GetAgency<DepartmentOfCommerce>().AddTradingRoute(new TradingRoute(new TradingCompanyStructure(owner, nodes[0]), nodes[nodes.Length - 1], nodes, income));
		owner.GetAgency<DepartmentOfCommerce>().NotifyNodeGuardStatusUpdated(nodes[1], owner);
	}

	[Fact]
	public void FleetDockedAtANodeGuardsItsSystemsTakesItsIncomeShareAndTheGuardEndsWithoutFleets() {
		Game game = TestSetup.StartGame(3);
		Empire united = game.Empires[0];
		DepartmentOfLabour labour = united.GetAgency<DepartmentOfLabour>();
		TestSetup.PlayUntil(() => game.Turn == 2 && Services.GetService<IEndTurnService>().CanEndTurn());

		// The scenario's Home Guard, docked at Deneb, started the empire's guard there.
		GuardEmpireLocalAction guard = Assert.IsType<GuardEmpireLocalAction>(Assert.Single(labour.EntityActions));
		StarSystemNode deneb = EntityActionTests.Node(game, "Deneb");
		ColonizedStarSystem denebColony = united.GetAgency<DepartmentOfTheInterior>().ColonizedStarSystems.First(colony => colony.Node == deneb);
		Fleet homeGuard = united.GetAgency<DepartmentOfDefense>().Fleets[0];
		Assert.Same(deneb, guard.GameNode);
		Assert.True(deneb.SimulationObject.Tags.Contains(GuardEmpireLocalAction.GuardedGameNodeDescriptorName));
		Assert.Equal(10f, denebColony.GetPropertyValue("Defense"));
		Assert.Equal(15f, homeGuard.GetPropertyValue("SiegePower"));
		// The two scouts' blockade power (0.25 each) takes half of the 20 Money of the Sophons' route
		// through Deneb, which the empire gets as the turn ends.
		Assert.Equal(0.5f, guard.GetLeechPercentage());
		Assert.Equal(10f, homeGuard.GetPropertyValue("TradingRouteLeech_Money"));
		// A second route of 10 Money through Deneb adds its half.
		float money = united.GetPropertyValue("Money");
		EntityActionTests.AddTradingRoute(game, game.Empires[1], 10f, "Sheliak", "Deneb", "Vega");
		TestSetup.PlayUntil(() => game.Turn == 3);
		Assert.Equal(15f, homeGuard.GetPropertyValue("TradingRouteLeech_Money"));
		Assert.Equal(money + 15f, united.GetPropertyValue("Money"));

		// The fleet leaves: no fleet guards Deneb any more, and the guard ends with all it did.
		homeGuard.DockAt(EntityActionTests.Node(game, "Sadr"));
		Assert.Empty(labour.EntityActions);
		Assert.Equal(EntityActionState.Terminated, guard.State);
		Assert.False(deneb.SimulationObject.Tags.Contains(GuardEmpireLocalAction.GuardedGameNodeDescriptorName));
		Assert.Equal(0f, denebColony.GetPropertyValue("Defense"));
		Assert.Equal(10f, homeGuard.GetPropertyValue("SiegePower"));
		Assert.Equal(-1, deneb.GuardingEmpireIndex);
		Assert.All(game.Empires[1].GetAgency<DepartmentOfCommerce>().GetAllTradingRoutesPassingThroughNode(deneb.NodePosition, true), route => Assert.Empty(route.LeechedIncomeByEmpireIndex));
		TestSetup.EndGame();
	}

	[Fact]
	public void ProbeLaunchSpendsMovementAndCostAndCreatesTheProbeForItsLifetime() {
		Game game = TestSetup.StartGame(3);
		Empire sophons = game.Empires[1];
		DepartmentOfDefense defense = sophons.GetAgency<DepartmentOfDefense>();
		TestSetup.PlayUntil(() => game.Turn == 1 && Services.GetService<IEndTurnService>().CanEndTurn());

		// The scenario's Vanguard, at Vega, launched a probe toward (-5, 0, -5).
		Probe probe = Assert.Single(defense.Probes);
		Assert.Equal(2f, defense.Fleets[0].Ships[0].SpentMovement);
		// 90 Money, and 20 from the trading route as the first turn ended, less 10 for the launch.
		Assert.Equal(100f, sophons.GetPropertyValue("Money"));
		Assert.Equal(2, probe.RemainingLifetime);
		Assert.Equal(new Vector3(40f, 0f, 20f), probe.GalaxyPosition);
		Assert.True(probe.IsVisionActive);

		// It flies a step a turn, and is gone when its lifetime is over.
		TestSetup.PlayUntil(() => game.Turn == 2);
		Assert.Equal(1, probe.RemainingLifetime);
		Assert.Equal(new Vector3(35f, 0f, 15f), probe.GalaxyPosition);
		TestSetup.PlayUntil(() => game.Turn == 3);
		Assert.Empty(defense.Probes);
		IGameEntity entity;
		Assert.False(Services.GetService<IGameEntityRepositoryService>().TryGetValue(probe.GUID, out entity));
		TestSetup.EndGame();
	}

	[Fact]
	public void AShipHasItsMovementBackAsEachTurnBeginsSoTheProbeShipLaunchesEveryTurn() {
		Game game = TestSetup.StartGame(4);
		Fleet vanguard = game.Empires[1].GetAgency<DepartmentOfDefense>().Fleets[0];
		for (int turn = 2; turn <= 3; turn++) {
			// The launch of the turn before spent 2 of the probe ship's 4 movement, which is back.
			TestSetup.PlayUntil(() => game.Turn == turn && Services.GetService<IEndTurnService>().CanEndTurn());
			Assert.Equal(0f, vanguard.Ships[0].SpentMovement);
			Assert.Equal(PostOrderResponse.Processed, EntityActionTests.Post(game, 1, "LaunchProbeFleetAction", vanguard, new Vector3(-5f, 0f, -5f)).PostOrderResponse);
			Assert.Equal(2f, vanguard.Ships[0].SpentMovement);
		}
		TestSetup.EndGame();
	}

	[Fact]
	public void PlanetDestructionDecolonizesThePlanetAndAppliesItsDescriptor() {
		Game game = TestSetup.StartGame(3);
		Empire united = game.Empires[0];
		TestSetup.PlayUntil(() => game.Turn == 3 && Services.GetService<IEndTurnService>().CanEndTurn());

		// The Sophons' Devastator destroyed Sadr I, the only planet of the empire's outpost: the
		// outpost is lost, and the barren planet is an asteroid field.
		Planet sadrI = EntityActionTests.Node(game, "Sadr").Planets[0];
		Assert.Equal("PlanetTypeAsteroidField", (string)sadrI.Type);
		Assert.Equal(0f, sadrI.GetPropertyValue("MaximumPopulation"));
		Assert.True(sadrI.IsDestroyed);
		Assert.Null(sadrI.ColonizedPlanet);
		Assert.DoesNotContain(united.GetAgency<DepartmentOfTheInterior>().ColonizedStarSystems, colony => colony.LocalizedName == "Sadr");

		// That took one ship's charge: the other destroyer destroys Deneb II, whose populations go
		// while Deneb keeps its other planet; the terran planet turns to lava.
		StarSystemNode deneb = EntityActionTests.Node(game, "Deneb");
		ColonizedStarSystem denebColony = united.GetAgency<DepartmentOfTheInterior>().ColonizedStarSystems.First(colony => colony.Node == deneb);
		int denebIPopulation = denebColony.PlanetsColonized[0].PopulationCount;
		Fleet devastator = game.Empires[1].GetAgency<DepartmentOfDefense>().Fleets[1];
		devastator.DockAt(deneb);
		Assert.Equal(PostOrderResponse.Processed, EntityActionTests.Post(game, 1, "DestroyPlanetFleetAction", devastator, deneb.Planets[1]).PostOrderResponse);
		Assert.Equal("PlanetTypeLava", (string)deneb.Planets[1].Type);
		Assert.Null(deneb.Planets[1].ColonizedPlanet);
		Assert.Single(denebColony.PlanetsColonized);
		Assert.Equal(denebIPopulation, denebColony.PopulationCount);
		Assert.Null(denebColony.GetPopulationByAffinity(GuardiansManager.GuardianAffinityName));

		// With no charge left, the fleet cannot destroy Deneb I.
		Assert.Equal(PostOrderResponse.Failed, EntityActionTests.Post(game, 1, "DestroyPlanetFleetAction", devastator, deneb.Planets[0]).PostOrderResponse);
		Assert.NotNull(deneb.Planets[0].ColonizedPlanet);
		TestSetup.EndGame();
	}

	[Fact]
	public void ActionWhoseCanBeExecutedFailsPostsNoOrder() {
		Game game = TestSetup.StartGame(1);
		Empire sophons = game.Empires[1];
		Fleet vanguard = sophons.GetAgency<DepartmentOfDefense>().Fleets[0];
		TestSetup.PlayUntil(() => Services.GetService<IEndTurnService>().CanEndTurn());

		// The Vanguard, at Vega, cannot start a guard on Deneb, where no fleet of the Sophons is: its
		// action posts no guard order, and fails.
		Assert.Equal(PostOrderResponse.Failed, EntityActionTests.Post(game, 1, "InitiateGuardFleetAction", vanguard, EntityActionTests.Node(game, "Deneb")).PostOrderResponse);
		Assert.Empty(sophons.GetAgency<DepartmentOfLabour>().EntityActions);

		// At Vega it can, once: a second guard there is refused.
		Assert.Equal(PostOrderResponse.Processed, EntityActionTests.Post(game, 1, "InitiateGuardFleetAction", vanguard, EntityActionTests.Node(game, "Vega")).PostOrderResponse);
		Assert.IsType<GuardEmpireLocalAction>(Assert.Single(sophons.GetAgency<DepartmentOfLabour>().EntityActions));
		InitiateEmpireActionFleetActionDefinition definition = (InitiateEmpireActionFleetActionDefinition)EntityActionDefinition.GetEntityActionDefinition("InitiateGuardFleetAction");
		InitiateEmpireActionFleetAction again = new InitiateEmpireActionFleetAction(0UL, definition, vanguard, new EntityActionContext_IGameEntity(EntityActionTests.Node(game, "Vega")));
		Assert.False(again.ServerInitialize());
		Assert.False(EntityActionTests.GameServer.HasPendingOrders);
		TestSetup.EndGame();
	}

	[Fact]
	public void AGuardEndsInTheTurnInWhichItsLastFleetIsDestroyed() {
		Game game = TestSetup.StartGame("Data/Guards.xml", 2);
		DepartmentOfLabour labour = game.Empires[1].GetAgency<DepartmentOfLabour>();
		TestSetup.PlayUntil(() => game.Turn == 0 && Services.GetService<IEndTurnService>().CanEndTurn());
		// The Sophons' raiders guard Vega, where the United Empire's strike fleet meets them.
		GuardEmpireLocalAction guard = Assert.IsType<GuardEmpireLocalAction>(Assert.Single(labour.EntityActions));
		// The United Empire's fleets have no blockade power here, so its Home Guard at Deneb takes no
		// share of a route through it.
		EntityActionTests.AddTradingRoute(game, game.Empires[1], 20f, "Vega", "Deneb", "Sadr");

		// The battle destroys the raiders as turn 0 ends, and their guard ends with them: through
		// turn 1 no fleet guards Vega, and the United Empire may guard it.
		TestSetup.PlayUntil(() => game.Turn == 1 && Services.GetService<IEndTurnService>().CanEndTurn());
		Assert.Empty(game.Empires[1].GetAgency<DepartmentOfDefense>().Fleets);
		Assert.Empty(labour.EntityActions);
		Assert.Equal(EntityActionState.Terminated, guard.State);
		StarSystemNode vega = EntityActionTests.Node(game, "Vega");
		Assert.Equal(-1, vega.GuardingEmpireIndex);
		Assert.Equal(0f, game.Empires[0].GetAgency<DepartmentOfDefense>().Fleets[0].GetPropertyValue("TradingRouteLeech_Money"));
		Fleet strike = game.Empires[0].GetAgency<DepartmentOfDefense>().Fleets[1];
		Assert.Equal(PostOrderResponse.Processed, EntityActionTests.Post(game, 0, "InitiateGuardFleetAction", strike, vega).PostOrderResponse);
		TestSetup.EndGame();
	}

	[Fact]
	public void TheGuardToggleSwitchedOffEndsTheRunningGuardThroughAnOrder() {
		Game game = TestSetup.StartGame("Data/Guards.xml", 10);
		DepartmentOfLabour labour = game.Empires[0].GetAgency<DepartmentOfLabour>();
		TestSetup.PlayUntil(() => Services.GetService<IEndTurnService>().CanEndTurn());
		// The Home Guard guards Deneb from turn 0: its toggle is enabled, and on.
		GuardEmpireLocalAction guard = Assert.IsType<GuardEmpireLocalAction>(Assert.Single(labour.EntityActions));
		FleetActionsSidePanel panel = TestSetup.OpenWindow<FleetActionsSidePanel>();
		Amplitude.Unity.Gui.AgeControlToggle toggle = EntityActionTests.Control<Amplitude.Unity.Gui.AgeControlToggle>(panel.GuardToggle);
		Assert.True(toggle.State);

		Assert.True(toggle.Switch());
		Assert.True(EntityActionTests.GameServer.HasPendingOrders);
		TestSetup.PlayUntil(() => labour.EntityActions.Count == 0);
		Assert.Equal(EntityActionState.Terminated, guard.State);
		Assert.False(EntityActionTests.Node(game, "Deneb").SimulationObject.Tags.Contains(GuardEmpireLocalAction.GuardedGameNodeDescriptorName));
		Assert.False(toggle.State);
		TestSetup.EndGame();
	}

	[Fact]
	public void APlanetDestroyedByThePlayersFleetPlaysInTheGalaxyViewWhenTheOptionIsOn() {
		Game game = TestSetup.StartGame("Data/Guards.xml", 3);
		List<Planet> destroyed = new List<Planet>();
		Services.GetService<IEventService>().EventRaised += (sender, e) => destroyed.AddRange(new[] { e.RaisedEvent }.OfType<EventPlanetDestroyed>().Select(destruction => destruction.Planet));
		TestSetup.PlayUntil(() => game.Turn == 3 && Services.GetService<IEndTurnService>().CanEndTurn());
		StarSystemNode sadr = EntityActionTests.Node(game, "Sadr");
		Fleet devastator = game.Empires[0].GetAgency<DepartmentOfDefense>().Fleets[2];
		GalaxyView galaxyView = Assert.IsType<GalaxyView>(Services.GetService<IViewService>().CurrentView);

		// With the option on, as it is unless set, the galaxy view played the destruction of Sadr I
		// by the first destroyer.
		GameObject sadrI;
		Assert.True(Services.GetService<IGalaxyEntityFactoryService>().TryGetValue(sadr.Planets[0].GUID, out sadrI));
		Assert.Same(sadrI.GetComponent<GalaxyPlanet>(), galaxyView.DestroyedPlanet);
		Assert.Same(devastator.Ships[0], galaxyView.DestroyingShip);

		// With it off, the other destroyer destroys Sadr II, which the view does not play.
		Amplitude.Unity.Framework.Application.Registry.SetValue(GameplayOptionsManager.EnablePlanetDestructionCutscenesRegistryPath, false);
		Assert.Equal(PostOrderResponse.Processed, EntityActionTests.Post(game, 0, "DestroyPlanetFleetAction", devastator, sadr.Planets[1]).PostOrderResponse);
		Amplitude.Unity.Framework.Application.Registry.RemoveValue(GameplayOptionsManager.EnablePlanetDestructionCutscenesRegistryPath);
		Assert.Same(sadrI.GetComponent<GalaxyPlanet>(), galaxyView.DestroyedPlanet);
		Assert.Equal("PlanetTypeLava", (string)sadr.Planets[1].Type);
		Assert.Equal(sadr.Planets, destroyed);
		TestSetup.EndGame();
	}

	/// <summary>The control of the item of a fleet action control, which the player clicks.</summary>
	private static T Control<T>(FleetActionControl control) {
		return control.GetComponentsInChildren<T>()[0];
	}

	[Fact]
	public void AGuardToggleOnAFleetInSpaceTellsItIsNotInOrbitAndItsSwitchStartsTheGuard() {
		Game game = TestSetup.StartGame(10);
		FleetActionsSidePanel panel = TestSetup.OpenWindow<FleetActionsSidePanel>();
		Amplitude.Unity.Gui.AgeControlToggle toggle = EntityActionTests.Control<Amplitude.Unity.Gui.AgeControlToggle>(panel.GuardToggle);
		StarSystemNode sadr = EntityActionTests.Node(game, "Sadr");

		// As the Home Guard leaves Deneb for Sadr, it is in space: no node is in its orbit.
		string tooltipInSpace = null;
		EntityActionTests.Node(game, "Deneb").OnDockedEntitiesCollectionChanged += (sender, e) => {
			panel.GuardToggle.Refresh();
			tooltipInSpace = toggle.Enable ? null : panel.GuardToggle.AgeTransform.AgeTooltip.Content;
		};
		panel.GuardToggle.Fleet.DockAt(sadr);
		Assert.Contains("FailureFleetNotInOrbit", tooltipInSpace);

		panel.GuardToggle.Refresh();
		Assert.True(toggle.Switch());
		TestSetup.PlayUntil(() => game.Empires[0].GetAgency<DepartmentOfLabour>().GetEmpireLocalActionOnNode(sadr) is GuardEmpireLocalAction);
		TestSetup.EndGame();
	}

	[Fact]
	public void TheSuperColonizeButtonColonizesTheFleetsStarSystemAndTheNextFreeOneWaits() {
		Game game = TestSetup.StartGame(10);
		Empire united = game.Empires[0];
		StarSystemNode sheliak = EntityActionTests.Node(game, "Sheliak");
		TestSetup.PlayUntil(() => game.Turn == 1 && Services.GetService<IEndTurnService>().CanEndTurn());
		// The Sophons, who founded Sheliak at turn 1, lose it; the Home Guard docks there.
		DepartmentOfTheInterior sophons = game.Empires[1].GetAgency<DepartmentOfTheInterior>();
		sophons.RemoveColonizedStarSystemAndPlanets(sophons.ColonizedStarSystems.Single(colony => colony.Node == sheliak));
		united.GetAgency<DepartmentOfDefense>().Fleets[0].DockAt(sheliak);
		FleetActionsSidePanel panel = TestSetup.OpenWindow<FleetActionsSidePanel>();

		Assert.True(EntityActionTests.Control<Amplitude.Unity.Gui.AgeControlButton>(panel.SuperColonizeButton).Activate());
		TestSetup.PlayUntil(() => united.GetAgency<DepartmentOfTheInterior>().ColonizedStarSystems.Any(colony => colony.Node == sheliak));
		Assert.Equal(5f, united.GetPropertyValue(SimulationProperties.Empire.TurnsBeforeNextFreeSuperColonization));
		Assert.False(EntityActionTests.Control<Amplitude.Unity.Gui.AgeControlButton>(panel.SuperColonizeButton).Enable);
		Assert.EndsWith("\n%SuperColonizeFleetActionDurationTitle: 5", panel.SuperColonizeButton.AgeTransform.AgeTooltip.Content);
		TestSetup.PlayUntil(() => united.GetPropertyValue(SimulationProperties.Empire.TurnsBeforeNextFreeSuperColonization) == 4f);
		TestSetup.EndGame();
	}
}
