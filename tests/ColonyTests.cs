/*
 * Plays scenario games turn by turn and checks the colony and population rules: the growth stock
 * and population count, an outpost becoming a colony, a luxury boost's lifetime, desire orders and
 * population transfers between planets. Colony, which other test files share, finds an empire's
 * colony by localized name through its DepartmentOfTheInterior; First throws when no colony has
 * that name.
 */
using System.IO;
using System.Linq;
using Amplitude.Unity.Framework;
using Xunit;

public class ColonyTests {
	internal static ColonizedStarSystem Colony(Game game, int empireIndex, string name) {
		return game.Empires[empireIndex].GetAgency<DepartmentOfTheInterior>().ColonizedStarSystems.First(colony => colony.LocalizedName == name);
	}

	[Fact]
	public void TurnsGrowTheStockThenThePopulationAndAnOutpostBecomesAColony() {
		Game game = TestSetup.StartGame(2);
		ColonizedStarSystem deneb = ColonyTests.Colony(game, 0, "Deneb");
		ColonizedStarSystem sadr = ColonyTests.Colony(game, 0, "Sadr");
		// Turn by turn the stock reads 280, 290, 300, and the population rises only when a limit
		// is reached, so it stays at 4 at 300.
		Assert.Equal(280f, deneb.GetPropertyValue("SystemGrowthStock"));
		Assert.Equal(3, deneb.GetPopulationByAffinity("AffinityUnitedEmpire").Count);

		// Deneb's planets give 10 growth a turn: the stock reaches the limit of 4 population (290).
		TestSetup.PlayUntil(() => game.Turn == 1);
		Assert.Equal(290f, deneb.GetPropertyValue("SystemGrowthStock"));
		Assert.Equal(4, deneb.GetPopulationByAffinity("AffinityUnitedEmpire").Count);
		Assert.Equal(5f, game.Empires[0].GetPropertyValue("Population"));
		Assert.Equal(StarSystemState.Outpost, sadr.State);
		TestSetup.PlayUntil(() => game.Turn == 2);
		Assert.Equal(300f, deneb.GetPropertyValue("SystemGrowthStock"));
		Assert.Equal(4, deneb.GetPopulationByAffinity("AffinityUnitedEmpire").Count);
		// Sadr's industry (5 a turn) builds it up to a colony (10).
		Assert.Equal(StarSystemState.Colony, sadr.State);
		TestSetup.EndGame();
	}

	[Fact]
	public void LuxuryBoostAppliesItsDescriptorForItsTurns() {
		Game game = TestSetup.StartGame(3);
		Population population = game.Empires[0].GetAgency<DepartmentOfTheInterior>().PopulationsByAffinity["AffinityUnitedEmpire"];
		PopulationsManager populationsManager = game.Ancillaries.OfType<PopulationsManager>().Single();
		// Plays until the first turn has begun and can be ended, so the turn-start luxury step has
		// run.
		TestSetup.PlayUntil(() => Services.GetService<IEndTurnService>().CanEndTurn());

		// The empire's unit of the population's luxury went into a boost.
		PopulationBoost boost = Assert.Single(populationsManager.PopulationBoosts);
		Assert.Equal(3, boost.RemainingTurns);
		Assert.Equal(0f, game.Empires[0].GetPropertyValue("LuxuryHyperium"));
		Assert.Equal(10f, population.GetPropertyValue("GrowthScore"));
		TestSetup.PlayUntil(() => game.Turn == 2);
		// RemainingTurns drops from 3 to 1 by turn 2; at turn 3 the boost is removed and
		// GrowthScore falls back from 10 to 0.
		Assert.Equal(1, boost.RemainingTurns);
		TestSetup.PlayUntil(() => game.Turn == 3);
		Assert.Empty(populationsManager.PopulationBoosts);
		Assert.Equal(0f, population.GetPropertyValue("GrowthScore"));

		// A boost on an affinity that the empire lacks is logged and changes nothing.
		TextWriter error = System.Console.Error;
		StringWriter log = new StringWriter();
		// The error stream is restored right after the constructor, whose message is read below.
		System.Console.SetError(log);
		new PopulationBoost(0, "AffinitySophons", 2);
		System.Console.SetError(error);
		Assert.Contains("does not have a population 'AffinitySophons'", log.ToString());
		// No population of the empire took the boost's descriptor.
		Assert.All(game.Empires[0].GetAgency<DepartmentOfTheInterior>().PopulationsByAffinity.Values, other => Assert.DoesNotContain(other.GetSimulationDescriptors(), descriptor => descriptor.Name == "PopulationGrowthScoreBoosted"));
		TestSetup.EndGame();
	}

	[Fact]
	public void DesiresGoOutInAnOrderThatTheDepartmentApplies() {
		Game game = TestSetup.StartGame(1);
		DepartmentOfTheInterior department = game.Empires[0].GetAgency<DepartmentOfTheInterior>();
		TestSetup.PlayUntil(() => Services.GetService<IEndTurnService>().CanEndTurn());
		// The turn began with the desires drawn for each population of the empire.
		Assert.Single(department.PopulationsByAffinity["AffinityUnitedEmpire"].ActiveAspirations);

		OrderApplyPopulationDesires order = new OrderApplyPopulationDesires(0);
		order.AddDesireToApply("AffinityUnitedEmpire", "DesireFood");
		order.AddDesireToApply("AffinityUnitedEmpire", "DesireExpansion");
		// Execute applies both desires and returns true; their descriptors land on the population
		// of Deneb's first planet.
		Assert.True(department.Execute(order));
		ColonizedPlanet denebI = ColonyTests.Colony(game, 0, "Deneb").PlanetsColonized[0];
		Population planetPopulation = denebI.GetPopulationByAffinity("AffinityUnitedEmpire");
		Assert.Contains(planetPopulation.GetSimulationDescriptors(), descriptor => descriptor.Name == "PopulationDesireFood");
		Assert.Contains(planetPopulation.GetSimulationDescriptors(), descriptor => descriptor.Name == "PopulationDesireExpansion");

		// A desire of a population that the empire lacks is refused.
		OrderApplyPopulationDesires refused = new OrderApplyPopulationDesires(0);
		refused.AddDesireToApply("AffinitySophons", "DesireFood");
		// Execute returns false rather than throwing.
		Assert.False(department.Execute(refused));
		TestSetup.EndGame();
	}

	[Fact]
	public void PopulationTransfersKeepTheGrowthProgressAndRespectThePlanetsRoom() {
		Game game = TestSetup.StartGame(1);
		// The transfer runs on the department of empire 1, the Sophons, who own Vega.
		DepartmentOfTheInterior department = game.Empires[1].GetAgency<DepartmentOfTheInterior>();
		ColonizedStarSystem vega = ColonyTests.Colony(game, 1, "Vega");
		ColonizedPlanet vegaI = vega.PlanetsColonized[0];
		// 3 population: limits 130 and 200, and a stock of 140.
		department.TransferPopulationOnStarSystem(vega, "AffinitySophons", 1, vegaI, false);
		Assert.Equal(4, vegaI.PopulationCount);
		// The progress above the lower limit is kept: 140 is 10 past 130, and with 4 population
		// the stock becomes 200 + 10 = 210.
		Assert.Equal(210f, vega.GetPropertyValue("SystemGrowthStock"));

		// A planet over its room takes no one, and loses no one.
		vegaI.SetPropertyBaseValue("MaximumPopulation", 2f);
		// Refresh lets the lowered base value reach the planet's maximum before AddPopulation is
		// called.
		vegaI.Refresh(false);
		// AddPopulation returns the 2 it could not place, and the count stays 4.
		Assert.Equal(2, vegaI.AddPopulation("AffinitySophons", 2));
		Assert.Equal(4, vegaI.PopulationCount);
		TestSetup.EndGame();
	}
}
