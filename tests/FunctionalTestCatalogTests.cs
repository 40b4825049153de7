using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Amplitude.Unity.Framework;
using Cyrotor.Test;
using Xunit;

public class FunctionalTestCatalogTests {
	[Fact]
	public void TheRunnerFindsEveryEntryOfTheCatalog() {
		string[] entries = FunctionalTestRunner.FindEntries(typeof(TestAutomationCatalog).Assembly).Select(entry => entry.Name).ToArray();

		Assert.Equal(new[] { "RunQuickTest", "RunComplexTest", "RunSlowAITest", "RunFastTestSophons", "RunFastTestCravers", "RunFastTestTerrans", "RunFastTestHoratio", "RunFastTestVampirilis", "RunFastTestVenetians", "RunFastTestTimeLords", "RunFastTestUnfallen", "RunFastTestVaulters", "RunCrowdedTest", "RunBattleTest", "RunGalaxyGenerationTest" }.OrderBy(name => name), entries.OrderBy(name => name));
	}

	/// <summary>
	/// An entry that asks for a faction that the game does not hold fails with its reason, and the
	/// next starts from the main menu again: the galaxy generation launches a game of each setting
	/// from it, up to twelve empires, and runs to its end.
	/// </summary>
	[Fact]
	public void AnEntryRunsToItsEndOnTheGamesThatItLaunchesAfterOneThatTheGameCannotSatisfy() {
		EndlessSpace2Application application = TestSetup.RunFunctionalTests("RunFastTestCravers", "RunGalaxyGenerationTest");

		Assert.Equal("Test failed: This game holds no faction FactionCravers.", application.FunctionalTestResults["RunFastTestCravers"].Message);
		Assert.Null(application.FunctionalTestResults["RunGalaxyGenerationTest"]);
	}

	[Fact]
	public void AGalaxySettingOutsideTheDefinitionsIsRefusedAndAChangedOneRaisesItsModification() {
		TestSetup.StartGame(0);
		ITestAutomationService service = Services.GetService<ITestAutomationService>();
		int modifications = 0;
		EventHandler<SettingModifiedEventArgs> handler = (sender, e) => modifications += e.SettingDefinition.RegistryPath == "GameSettings/Galaxy/GalaxySize" ? 1 : 100;
		GameSettingDefinition.SettingModified += handler;
		TestSetup.Run(service.SetDefaultGameSettings());

		InvalidOperationException refusal = Assert.Throws<InvalidOperationException>(() => TestSetup.Run(service.SetGameSetting("GameSettings/Galaxy/GalaxyAge", "Old")));
		TestSetup.Run(service.SetGameSetting("GameSettings/Galaxy/GalaxySize", "Huge"));
		TestSetup.Run(service.SetGameSetting("GameSettings/Galaxy/GalaxySize", "Huge"));
		GameSettingDefinition.SettingModified -= handler;

		Assert.Equal("Test failed: No world setting is defined at GameSettings/Galaxy/GalaxyAge.", refusal.Message);
		Assert.Null(Amplitude.Unity.Framework.Application.Registry.GetValue<string>("GameSettings/Galaxy/GalaxyAge", null));
		Assert.Equal("Huge", Amplitude.Unity.Framework.Application.Registry.GetValue<string>("GameSettings/Galaxy/GalaxySize", null));
		Assert.Equal(1, modifications);
		TestSetup.EndGame();
	}

	/// <summary>The battle entry's fleet of ship designs that the game does not hold is refused, and the entry goes on.</summary>
	[Fact]
	public void AnOrderThatTheGameRejectsIsLoggedByTheEntry() {
		Game game = TestSetup.StartGame(0);
		Empire sophons = game.Empires[1];
		MethodInfo spawnShips = typeof(TestAutomationCatalog).GetMethod("SpawnShips", BindingFlags.NonPublic | BindingFlags.Static);
		bool spawned = false;
		IEnumerator SpawnShips() {
			yield return spawnShips.Invoke(null, new object[] { sophons, sophons.GetAgency<DepartmentOfDefense>().Fleets[0].StarSystemNode });
			spawned = true;
		}
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try {
			UnityEngine.Object.FindObjectsOfType<EndlessSpace2Application>()[0].StartCoroutine(SpawnShips());
			TestSetup.PlayUntil(() => spawned);
		} finally {
			Console.SetError(error);
		}

		Assert.Contains("[Game] OrderCreateFleetFromShipDesignName was Failed", log.ToString());
		Assert.Equal(3, sophons.GetAgency<DepartmentOfDefense>().Fleets.Count);
		TestSetup.EndGame();
	}

	/// <summary>A star system shows its kind, which the scenario gives it, and so does the battle entry's arena.</summary>
	[Fact]
	public void TheBattleEntryLogsItsArenaWithTheKindOfItsStarSystem() {
		Game game = TestSetup.StartGame(0);
		Assert.Equal("Yellow star", new GuiStarSystem((StarSystemNode)game.Galaxy.GameNodes[1], null).SubCategory);
		IEnumerator createBattle = (IEnumerator)typeof(TestAutomationCatalog).GetMethod("CreateBattleAndLaunch", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { 0, 1, new List<GameNode>() });
		EndlessSpace2Application application = UnityEngine.Object.FindObjectsOfType<EndlessSpace2Application>()[0];
		TextWriter output = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		UnityEngine.Coroutine battle = application.StartCoroutine(createBattle);
		try {
			TestSetup.PlayUntil(() => log.ToString().Contains("Selected Arena"));
		} finally {
			application.StopCoroutine(battle);
			Console.SetOut(output);
		}

		// The first star system that both empires see is Sadr.
		Assert.Contains("Selected Arena: Sadr(StarSystemTypeYellow", log.ToString());
		TestSetup.EndGame();
	}
}
