using System;
using System.Collections;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using UnityEngine;
using Xunit;

// The engine loop, the services and the databases are shared by the whole program, so the tests
// run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestSetup {
	private static GameObject applicationObject;

	/// <summary>
	/// Does the engine's part for the shipped scenario: creates the application, then plays frames
	/// until its game is loaded, and returns that game. The player opens the windows named after
	/// the last turn.
	/// </summary>
	public static Game StartGame(int turns, params string[] windows) {
		return TestSetup.StartGame("Public/Scenarios/TwoEmpires.xml", turns, windows);
	}

	/// <summary>Does the same for a scenario of the tests' own, under Data.</summary>
	public static Game StartGame(string scenarioFile, int turns, params string[] windows) {
		EndlessSpace2Application application = TestSetup.CreateApplication();
		application.ScenarioFile = scenarioFile;
		application.Turns = turns;
		application.Windows = windows;
		Game game = null;
		TestSetup.PlayUntil(() => {
			IGameService gameService = Services.GetService<IGameService>();
			game = gameService != null ? gameService.Game as Game : null;
			return game != null;
		});
		return game;
	}

	/// <summary>
	/// Does the engine's part for an application started with the functional tests' setting, for the
	/// tests named: plays frames until it quits after them and its game of no turn, and returns it.
	/// </summary>
	public static EndlessSpace2Application RunFunctionalTests(params string[] entries) {
		EndlessSpace2Application application = TestSetup.CreateApplication();
		application.FunctionalTests = entries;
		TestSetup.EndGame();
		return application;
	}

	/// <summary>Creates the application of the shipped scenario.</summary>
	private static EndlessSpace2Application CreateApplication() {
		// A test that failed may have left its application running.
		if (TestSetup.applicationObject != null) {
			TestSetup.EndGame();
		}
		TestSetup.applicationObject = new GameObject("Application");
		EndlessSpace2Application application = TestSetup.applicationObject.AddComponent<EndlessSpace2Application>();
		application.ScenarioFile = "Public/Scenarios/TwoEmpires.xml";
		return application;
	}

	/// <summary>The player opens the window during the game, as the start does after the last turn.</summary>
	public static T OpenWindow<T>() where T : Amplitude.Unity.Gui.GuiWindow {
		EndlessSpace2Application application = TestSetup.applicationObject.GetComponent<EndlessSpace2Application>();
		application.StartCoroutine(application.OpenWindow(typeof(T).Name));
		return ColonyPanelTests.ShownWindow<T>();
	}

	public static void PlayUntil(Func<bool> condition) {
		for (int frame = 0; !condition(); frame++) {
			Assert.True(frame < 100, "The condition was not met.");
			EngineLoop.Frame();
		}
	}

	/// <summary>Plays frames until the application quits, then destroys it.</summary>
	public static void EndGame() {
		EngineLoop.Run(() => { });
		UnityEngine.Object.Destroy(TestSetup.applicationObject);
		TestSetup.applicationObject = null;
	}

	/// <summary>Runs a coroutine to its end, entering the coroutines it yields.</summary>
	public static void Run(IEnumerator routine) {
		while (routine.MoveNext()) {
			if (routine.Current is IEnumerator) {
				TestSetup.Run((IEnumerator)routine.Current);
			}
		}
	}
}
