/*
 * Checks how guardian populations follow the diplomatic state and the colonies of a started
 * scenario. A helper gathers the "GuardianDiplomacy" descriptors from two guardian populations:
 * the one on the first colonized star system and the one on that system's second planet. The first
 * test posts war and peace orders from the second empire's controller and plays until the turn can
 * end before comparing those descriptors each time. It then redirects the error stream to catch
 * the log for a population kind that has no matching descriptor. The second test moves the
 * guardian off the colony and reads each major empire's global guardians count, with a bonus
 * descriptor on one empire.
 */
using System;
using System.IO;
using System.Linq;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;
using Xunit;

public class GuardiansTests {
	private static string[] DiplomacyDescriptors(ColonizedStarSystem colony) {
		// Both populations must exist, since the lambda below calls GetSimulationDescriptors on
		// each and would throw on null.
		Population systemGuardians = colony.GetPopulationByAffinity(GuardiansManager.GuardianAffinityName);
		Population planetGuardians = colony.PlanetsColonized[1].GetPopulationByAffinity(GuardiansManager.GuardianAffinityName);
		// System descriptors come before planet descriptors, which is the order the expected
		// arrays list them in.
		return new[] { systemGuardians, planetGuardians }.SelectMany(population => population.GetSimulationDescriptors()).Where(descriptor => descriptor.Type == "GuardianDiplomacy").Select(descriptor => (string)descriptor.Name).ToArray();
	}

	[Fact]
	public void WarAndPeaceSwapTheGuardiansDescriptors() {
		Game game = TestSetup.StartGame(1);
		ColonizedStarSystem deneb = game.Empires[0].GetAgency<DepartmentOfTheInterior>().ColonizedStarSystems[0];
		// Orders posted by this controller act for empire 1 and reach the server through the
		// GameManager cast from the game service.
		PlayerController sophons = new PlayerController(game.Empires[1], ((GameManager)Services.GetService<Amplitude.Unity.Game.IGameService>()).GameServer);
		// Waiting until the turn can be ended lets the posted order and the descriptor refresh
		// settle before the descriptors are read.
		TestSetup.PlayUntil(() => Services.GetService<IEndTurnService>().CanEndTurn());
		Assert.Equal(new[] { "GuardianDiplomacyPeacePopulationStarSystem", "GuardianDiplomacyPeacePopulationPlanet" }, GuardiansTests.DiplomacyDescriptors(deneb));

		// The guardians of the empire at war with the guardians' faction turn to war.
		sophons.PostOrder(new OrderChangeDiplomaticRelationState(1, 0, DiplomaticRelationState.Names.Major.War, false));
		TestSetup.PlayUntil(() => Services.GetService<IEndTurnService>().CanEndTurn());
		Assert.True(DepartmentOfForeignAffairs.HasDiplomaticAbility(game.Empires[0], game.Empires[1], DiplomaticAbilityDefinition.Names.War));
		Assert.Equal(new[] { "GuardianDiplomacyWarPopulationStarSystem", "GuardianDiplomacyWarPopulationPlanet" }, GuardiansTests.DiplomacyDescriptors(deneb));
		// While at war, the second planet's Defense reads 5.
		Assert.Equal(5f, deneb.PlanetsColonized[1].GetPropertyValue("Defense"));

		sophons.PostOrder(new OrderChangeDiplomaticRelationState(1, 0, DiplomaticRelationState.Names.Major.Peace, false));
		TestSetup.PlayUntil(() => Services.GetService<IEndTurnService>().CanEndTurn());
		Assert.Equal(new[] { "GuardianDiplomacyPeacePopulationStarSystem", "GuardianDiplomacyPeacePopulationPlanet" }, GuardiansTests.DiplomacyDescriptors(deneb));

		// A population of a kind that has no diplomacy descriptor is logged and keeps its own.
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		// Console.Error is swapped for a StringWriter so the logged message can be asserted, and
		// it is restored straight after the call so that later output is not captured.
		Console.SetError(log);
		Population empireGuardians = game.Empires[0].GetAgency<DepartmentOfTheInterior>().GetPopulationByAffinity(GuardiansManager.GuardianAffinityName);
		// No war descriptor exists for an empire-level guardian population, so the call logs an
		// error and leaves that population with no GuardianDiplomacy descriptor at all.
		Services.GetService<IGuardiansService>().UpdatePopulationDiplomacyDescriptor(empireGuardians, true);
		Console.SetError(error);
		Assert.Contains("Could not retrieve SimulationDescriptor 'GuardianDiplomacyWarPopulationEmpire'", log.ToString());
		Assert.DoesNotContain(empireGuardians.GetSimulationDescriptors(), descriptor => descriptor.Type == "GuardianDiplomacy");
		TestSetup.EndGame();
	}

	[Fact]
	public void GlobalGuardiansCountFollowsTheColonies() {
		Game game = TestSetup.StartGame(1);
		DepartmentOfTheInterior department = game.Empires[0].GetAgency<DepartmentOfTheInterior>();
		ColonizedStarSystem deneb = department.ColonizedStarSystems[0];
		// The guardian that appeared on Deneb II counts for every major empire.
		Assert.All(game.EnumerableMajorEmpires, empire => Assert.Equal(1f, empire.GetPropertyValue(SimulationProperties.Empire.GlobalGuardiansCount)));

		// A bonus on the count stays a bonus as the count changes.
		SimulationDescriptor bonus = new SimulationDescriptor { Name = "GuardiansBonus", Type = "Test", SimulationModifierDescriptors = new[] { new SimulationModifierDescriptor { TargetProperty = SimulationProperties.Empire.GlobalGuardiansCount, Operation = SimulationModifierDescriptor.ModifierOperation.Addition, Value = "2" } } };
		// The bonus adds 2 to empire 1's count, and Refresh recomputes the property so the
		// addition is already in place before the count changes.
		game.Empires[1].AddDescriptor(bonus, false);
		game.Empires[1].Refresh(false);
		// Moving the guardian away leaves no guardian population on the system, so empire 0's
		// count drops from 1 to 0, while empire 1 reads 0 + 2 = 2 from its bonus.
		department.TransferPopulationOnStarSystem(deneb, GuardiansManager.GuardianAffinityName, -1, deneb.PlanetsColonized[1], true);
		Assert.Null(deneb.GetPopulationByAffinity(GuardiansManager.GuardianAffinityName));
		Assert.Equal(0f, game.Empires[0].GetPropertyValue(SimulationProperties.Empire.GlobalGuardiansCount));
		Assert.Equal(2f, game.Empires[1].GetPropertyValue(SimulationProperties.Empire.GlobalGuardiansCount));
		TestSetup.EndGame();
	}
}
