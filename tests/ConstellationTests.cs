/*
 * Checks constellation ownership. An empire holding every star system of a constellation as a
 * colony is listed among its holders and gets the bonus descriptor. It loses both when a system
 * goes, and losing its last colony eliminates it. Without the bonus datatable the statuses carry
 * no bonus and turns still run. Status picks the single status with the given constellation name
 * from the service, and HoldsBonus looks for the bonus descriptor among the empire's simulation
 * descriptors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;
using Xunit;

public class ConstellationTests {
	private static IConstellationOwnershipStatus Status(string constellation) {
		return Services.GetService<IConstellationStatusManagementService>().ConstellationStatuses.Single(status => (string)status.Constellation.Name == constellation);
	}

	private static bool HoldsBonus(Empire empire, IConstellationOwnershipStatus status) {
		return empire.GetSimulationDescriptors().Contains(status.Bonus.Descriptor);
	}

	private static void PlayUntilTurn(Game game, int turn) {
		// Waits until that turn has begun and the turn can be ended, so that turn-start processing
		// is done.
		TestSetup.PlayUntil(() => game.Turn == turn && Services.GetService<IEndTurnService>().CanEndTurn());
	}

	[Fact]
	public void HoldingEveryStarSystemOfAConstellationGivesItsHoldersTheBonus() {
		Game game = TestSetup.StartGame(2);
		IConstellationOwnershipStatus cygnus = ConstellationTests.Status("Cygnus");
		IConstellationOwnershipStatus lyra = ConstellationTests.Status("Lyra");
		// No one holds Sheliak, and Sadr is only an outpost.
		Assert.Empty(cygnus.Holders);
		Assert.Empty(lyra.Holders);

		// The scenario's order of turn 1 founds the Sophons' colony on Sheliak, beside Vega.
		ConstellationTests.PlayUntilTurn(game, 1);
		Assert.Equal(new[] { game.Empires[1] }, lyra.Holders);
		Assert.True(ConstellationTests.HoldsBonus(game.Empires[1], lyra));
		Assert.Empty(cygnus.Holders);

		// Sadr becomes a colony as turn 1 ends.
		ConstellationTests.PlayUntilTurn(game, 2);
		Assert.Equal(new[] { game.Empires[0] }, cygnus.Holders);
		Assert.True(ConstellationTests.HoldsBonus(game.Empires[0], cygnus));
		// Each empire gets only the bonus of a constellation it holds.
		Assert.False(ConstellationTests.HoldsBonus(game.Empires[0], lyra));
		TestSetup.EndGame();
	}

	[Fact]
	public void LosingAStarSystemTakesTheBonusAwayAndTheLastOneEliminatesTheEmpire() {
		Game game = TestSetup.StartGame(2);
		ConstellationTests.PlayUntilTurn(game, 1);
		IConstellationOwnershipStatus lyra = ConstellationTests.Status("Lyra");
		DepartmentOfTheInterior sophons = game.Empires[1].GetAgency<DepartmentOfTheInterior>();
		List<Event> events = new List<Event>();
		// Only events raised after this subscription are recorded.
		Services.GetService<IEventService>().EventRaised += (sender, e) => events.Add(e.RaisedEvent);

		sophons.RemoveColonizedStarSystemAndPlanets(sophons.ColonizedStarSystems.First(colony => colony.LocalizedName == "Vega"));
		Assert.Empty(lyra.Holders);
		Assert.False(ConstellationTests.HoldsBonus(game.Empires[1], lyra));
		// The Sophons still hold Sheliak, so they are not eliminated yet.
		Assert.Empty(events.OfType<EventEmpireEliminated>());

		sophons.RemoveColonizedStarSystemAndPlanets(sophons.ColonizedStarSystems.Single());
		// Removing the last colony raises exactly one EventEmpireEliminated, for the Sophons.
		Assert.Same(game.Empires[1], Assert.Single(events.OfType<EventEmpireEliminated>()).Empire);
		TestSetup.EndGame();
	}

	[Fact]
	public void WithoutTheBonusDatatableTheConstellationsHaveNoBonusAndTheGameRuns() {
		// The databases are the whole program's: the bonus datatable is taken away, file and
		// database, for this game alone.
		string file = Amplitude.Unity.Framework.Path.GetFullPath("Public/Datatables/ConstellationOwnershipBonusDefinition.xml");
		// Reaches the private static databases dictionary by reflection; Remove's out value is
		// null if no database was registered, so it is put back only when there was one.
		Dictionary<Type, object> databases = (Dictionary<Type, object>)typeof(Databases).GetField("databases", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		object database;
		databases.Remove(typeof(ConstellationOwnershipBonusDefinition), out database);
		// The file is renamed so the new game cannot load it again; finally renames it back and
		// restores the database for later tests.
		File.Move(file, file + ".away");
		try {
			Game game = TestSetup.StartGame(2);
			ConstellationTests.PlayUntilTurn(game, 1);
			Assert.All(Services.GetService<IConstellationStatusManagementService>().ConstellationStatuses, status => Assert.Null(status.Bonus));
			Assert.Equal(new[] { game.Empires[1] }, ConstellationTests.Status("Lyra").Holders);
			Assert.DoesNotContain(game.Empires[1].GetSimulationDescriptors(), descriptor => (string)descriptor.Type == "ConstellationOwnershipBonus");
			TestSetup.EndGame();
			Assert.Equal(2, game.Turn);
		} finally {
			File.Move(file + ".away", file);
			if (database != null) {
				databases[typeof(ConstellationOwnershipBonusDefinition)] = database;
			}
		}
	}
}
