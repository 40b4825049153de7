/*
 * Defines automated functional tests for the game. Each test is a coroutine that drives a test
 * automation service step by step: wait for readiness and the main menu, reset and apply game
 * settings, assign factions to slots, then open a standalone lobby and run a session. Most tests
 * end in RunAutotestSession, which plays turns under AI control, opens in-game screens, samples
 * framerate and gen-0 garbage collections, and round-trips a quicksave. The battle test instead
 * spawns fleets for pairs of empires on nodes both can see and forces fights between them. Orders
 * go through PostOrder, which shares one static flag with its callback, so orders are posted and
 * awaited strictly one at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Test;
using Cyrotor.Unity;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Json;
using Cyrotor.Unity.Session;
using UnityEngine;
using Amplitude;
using Amplitude.Test;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Game.Orders;
using Amplitude.Unity.Session;
using Coroutine = Amplitude.Coroutine;

/// <summary>
/// Holds only static coroutines; the only state it keeps is the two static fields at its end,
/// shared by every test that posts orders.
/// </summary>
public static class TestAutomationCatalog
{
	// ==================================================================
	// Autotest entry points
	// ==================================================================

	[FunctionalTestMethod("_default")]
	public static IEnumerator RunQuickTest()
	{
		ITestAutomationService testService = Services.GetService<ITestAutomationService>();

		// Every test starts with these two waits, so that later settings calls run only once the
		// service is ready and the main menu is showing.
		yield return testService.WaitUntilReady();
		yield return testService.WaitForWindow("MainMenuScreen");

		Jenkins.Log("Configuring game settings for Quick test");
		// Defaults are restored before any override, so each run starts from the same baseline and
		// the overrides below are applied on top of it.
		yield return testService.SetDefaultGameSettings();

		yield return testService.SetGameSetting("GameSettings/Game/TutorialMode", "None");
		yield return testService.SetGameSetting("GameSettings/Game/CompetitorCount", "4");
		yield return testService.SetGameSetting("GameSettings/Galaxy/GalaxyShape", "Random");
		// Sets slots 0 to 3 to the random faction, matching the competitor count of 4 set just
		// above.
		yield return ConfigureRandomFactions(4);

		// Plays a single turn with the intro skipped and the performance check on, giving each
		// automatic turn 3 seconds.
		yield return RunAutotestSession(1, skipIntro: true, checkPerformance: true, turnDuration: 3F);
	}

	[FunctionalTestMethod("_default")]
	public static IEnumerator RunComplexTest()
	{
		ITestAutomationService testService = Services.GetService<ITestAutomationService>();

		yield return testService.WaitUntilReady();
		yield return testService.WaitForWindow("MainMenuScreen");

		Jenkins.Log("Configuring game settings for Complex test");
		yield return testService.SetDefaultGameSettings();

		yield return testService.SetGameSetting("GameSettings/Game/TutorialMode", "None");
		yield return testService.SetGameSetting("GameSettings/Game/CompetitorCount", "12");
		yield return testService.SetGameSetting("GameSettings/Galaxy/GalaxySize", "Huge");
		yield return testService.SetGameSetting("GameSettings/Galaxy/GalaxyShape", "Random");
		yield return ConfigureRandomFactions(12);

		// With skipIntro false, RunAutotestSession waits for the main turn without skipping the
		// intro cutscene, then plays 200 turns.
		yield return RunAutotestSession(200, skipIntro: false, checkPerformance: true, turnDuration : 3F);
	}

	[FunctionalTestMethod("_default")]
	public static IEnumerator RunSlowAITest()
	{
		ITestAutomationService testService = Services.GetService<ITestAutomationService>();

		yield return testService.WaitUntilReady();
		yield return testService.WaitForWindow("MainMenuScreen");

		Jenkins.Log("Configuring game settings for Slow AI test");
		yield return testService.SetDefaultGameSettings();

		yield return testService.SetGameSetting("GameSettings/Game/TutorialMode", "None");
		yield return testService.SetGameSetting("GameSettings/Game/GameSpeed", "Fast");
		// Fast game speed and a 4x animation multiplier are paired with a 10-second turn duration
		// in the session call below.
		yield return testService.SetGameSetting("GameSettings/Game/AnimationSpeedMultiplier", "4");
		yield return testService.SetGameSetting("GameSettings/Game/CompetitorCount", "12");
		yield return testService.SetGameSetting("GameSettings/Galaxy/GalaxySize", "Huge");
		yield return testService.SetGameSetting("GameSettings/Galaxy/GalaxyShape", "Random");
		yield return ConfigureRandomFactions(8);

		// The performance flag is false here, so RunAutotestSession skips the performance check.
		yield return RunAutotestSession(100, skipIntro: true, checkPerformance: false, turnDuration: 10F);
	}

	// ==================================================================
	// Faction tests
	// ==================================================================

	[FunctionalTestMethod("_default")]
	public static IEnumerator RunFastTestSophons()
	{
		// The faction tests differ only in the name passed here, which RunFactionFastTest forces
		// onto slot 0 after randomizing six slots.
		yield return RunFactionFastTest("FactionSophons");
	}

	[FunctionalTestMethod("_default")]
	public static IEnumerator RunFastTestCravers()
	{
		yield return RunFactionFastTest("FactionCravers");
	}

	[FunctionalTestMethod("_default")]
	public static IEnumerator RunFastTestTerrans()
	{
		yield return RunFactionFastTest("FactionTerrans");
	}

	[FunctionalTestMethod("_default")]
	public static IEnumerator RunFastTestHoratio()
	{
		yield return RunFactionFastTest("FactionHoratio");
	}

	[FunctionalTestMethod("_default")]
	public static IEnumerator RunFastTestVampirilis()
	{
		yield return RunFactionFastTest("FactionVampirilis");
	}

	[FunctionalTestMethod("_default")]
	public static IEnumerator RunFastTestVenetians()
	{
		yield return RunFactionFastTest("FactionVenetians");
	}

	[FunctionalTestMethod("_default")]
	public static IEnumerator RunFastTestTimeLords()
	{
		yield return RunFactionFastTest("FactionTimeLords");
	}

	[FunctionalTestMethod("_default")]
	public static IEnumerator RunFastTestUnfallen()
	{
		yield return RunFactionFastTest("FactionUnfallen");
	}

	[FunctionalTestMethod("_default")]
	public static IEnumerator RunFastTestVaulters()
	{
		yield return RunFactionFastTest("FactionVaulters");
	}

	// ==================================================================
	// Specialized tests
	// ==================================================================

	[FunctionalTestMethod("_default")]
	public static IEnumerator RunCrowdedTest()
	{
		ITestAutomationService testService = Services.GetService<ITestAutomationService>();

		yield return testService.WaitUntilReady();
		yield return testService.WaitForWindow("MainMenuScreen");

		Jenkins.Log("Configuring game settings for Crowded test");
		yield return testService.SetDefaultGameSettings();

		yield return testService.SetGameSetting("GameSettings/Game/TutorialMode", "None");
		yield return testService.SetGameSetting("GameSettings/Game/CompetitorCount", "12");
		yield return testService.SetGameSetting("GameSettings/Game/GameSpeed", "Fast");
		yield return testService.SetGameSetting("GameSettings/Galaxy/GalaxySize", "Tiny");
		yield return testService.SetGameSetting("GameSettings/Galaxy/GalaxyShape", "Ovoid");
		yield return testService.SetGameSetting("GameSettings/Galaxy/EmpireSpawnMethod", "Clustered");
		yield return testService.SetGameSetting("GameSettings/Galaxy/ConnectivityDensity", "High");
		yield return testService.SetGameSetting("GameSettings/Galaxy/MinorFactionsQuantity", "High");
		// A tiny ovoid galaxy with clustered spawns, high connectivity and many minor factions
		// packs 12 empires close together.
		yield return ConfigureRandomFactions(12);

		// The false is passed positionally as skipIntro, so the intro cutscene is not skipped for
		// these 49 turns.
		yield return RunAutotestSession(49, false, checkPerformance : true, turnDuration : 3F);
	}

	[FunctionalTestMethod("_default")]
	public static IEnumerator RunBattleTest()
	{
		ITestAutomationService testService = Services.GetService<ITestAutomationService>();

		// Setup session.
		yield return testService.WaitUntilReady();
		yield return testService.WaitForWindow("MainMenuScreen");

		Jenkins.Log("Configuring game settings for Battle test");
		yield return testService.SetDefaultGameSettings();

		yield return testService.SetGameSetting("GameSettings/Game/TutorialMode", "None");
		yield return testService.SetGameSetting("GameSettings/Game/CompetitorCount", "10");
		yield return testService.SetGameSetting("GameSettings/Galaxy/GalaxySize", "Huge");
		yield return testService.SetGameSetting("GameSettings/Galaxy/GalaxyShape", "Ovoid");

		// With this option on, battles are shown on screen, which is what lets
		// CreateBattleAndLaunch wait for the BattleScreen window to appear and then hide.
		yield return testService.SetGameOption(BattleSetupNotificationWindow.WatchSpaceBattleToggleRegistryPath, "True");

		// Counts the slots given a faction; after the nine calls below it is 9, and it bounds the
		// pairing loop.
		int maxEmpire = 0;

		// Set a distinct faction for each empire.
		yield return testService.SetSlotFaction(maxEmpire++, "FactionVaulters");
		yield return testService.SetSlotFaction(maxEmpire++, "FactionTimeLords");
		yield return testService.SetSlotFaction(maxEmpire++, "FactionUnfallen");
		yield return testService.SetSlotFaction(maxEmpire++, "FactionVenetians");
		yield return testService.SetSlotFaction(maxEmpire++, "FactionVampirilis");
		yield return testService.SetSlotFaction(maxEmpire++, "FactionSophons");
		yield return testService.SetSlotFaction(maxEmpire++, "FactionCravers");
		yield return testService.SetSlotFaction(maxEmpire++, "FactionTerrans");
		yield return testService.SetSlotFaction(maxEmpire++, "FactionHoratio");

		yield return testService.OpenLobbyAndWatchSessionOpening(SessionMode.Standalone);

		yield return testService.StartSession();

		yield return testService.WaitForMainTurnAndSkipCutscene();

		// All empires run under AI before any battle is prepared.
		yield return testService.ActivateAllAIs();

		// One list is shared across every CreateBattleAndLaunch call, so each battle picks a node
		// no earlier battle used, until the candidates run out.
		List<GameNode> usedBattleArenas = new List<GameNode>();

		// Set for the whole loop and restored after it, so the encounters in these battles do not
		// wait for player input.
		GalaxyEncounter.DoNotWaitForPlayerInput = true;
		// Steps two slots at a time to pair neighbours; with maxEmpire 9 the pairs are (0,1),
		// (2,3), (4,5), (6,7) and (8,0), the modulo wrapping the last defender back to slot 0.
		for (int i = 0; i < maxEmpire; i += 2)
		{
			yield return CreateBattleAndLaunch(i % maxEmpire, (i + 1) % maxEmpire, usedBattleArenas);
		}
		GalaxyEncounter.DoNotWaitForPlayerInput = false;

		yield return testService.CloseSession();
	}

	[FunctionalTestMethod("_default")]
	public static IEnumerator RunGalaxyGenerationTest()
	{
		ITestAutomationService testService = Services.GetService<ITestAutomationService>();

		// Only readiness is awaited here, because each LaunchGenerationScenario waits for the main
		// menu itself after the previous scenario closed its session.
		yield return testService.WaitUntilReady();

		// Run all galaxy generation scenario

		yield return LaunchGenerationScenario("2", "Tiny", "Random", "Random");
		yield return LaunchGenerationScenario("4", "Small", "Random", "Random");
		yield return LaunchGenerationScenario("6", "Normal", "Random", "Random");
		yield return LaunchGenerationScenario("8", "Large", "Random", "Random");
		yield return LaunchGenerationScenario("10", "Huge", "Random", "Random");
		yield return LaunchGenerationScenario("12", "Colossal", "Random", "Random");
		yield return LaunchGenerationScenario("12", "Gigantic", "Random", "Random");

		// This block fixes 12 competitors and High density and varies only the named galaxy shape.
		yield return LaunchGenerationScenario("12", "Random", "Ovoid", "High");
		yield return LaunchGenerationScenario("12", "Random", "Ring", "High");
		yield return LaunchGenerationScenario("12", "Random", "Disk4", "High");
		yield return LaunchGenerationScenario("12", "Random", "Spiral2", "High");
		yield return LaunchGenerationScenario("12", "Random", "Spiral4", "High");
		yield return LaunchGenerationScenario("12", "Random", "Spiral8", "High");
		yield return LaunchGenerationScenario("12", "Random", "TwinElliptical", "High");

		// These last scenarios vary density, pairing the lower densities with fewer competitors.
		yield return LaunchGenerationScenario("2", "Random", "Random", "Low");
		yield return LaunchGenerationScenario("6", "Random", "Random", "Medium");
		yield return LaunchGenerationScenario("12", "Random", "Random", "High");
	}

	// ==================================================================
	// Utility methods
	// ==================================================================

	private static IEnumerator ConfigureRandomFactions(int slotsNumber)
	{
		ITestAutomationService testService = Services.GetService<ITestAutomationService>();

		// Slots are numbered from 0, so a count of n sets slots 0 to n-1; a count of zero sets
		// nothing.
		for (int i = 0; i < slotsNumber; i++)
		{
			yield return testService.SetSlotFaction(i, "FactionRandom");
		}
	}

	/// <summary>
	/// The main method for the final game autotest: a fixed number of turns and validation.
	/// </summary>
	/// <remarks>
	/// If the skipIntro flag is false, we won't auto skip the intro cutscene. This is not recommended.
	/// </remarks>
	private static IEnumerator RunAutotestSession(int numTurns, bool skipIntro, bool checkPerformance, float turnDuration = 3F)
	{
		ITestAutomationService testService = Services.GetService<ITestAutomationService>();

		yield return testService.OpenLobbyAndWatchSessionOpening(SessionMode.Standalone);

		yield return testService.StartSession();

		// The faction is read only after StartSession, once the game and its empire list exist.
		Jenkins.Log("Starting test session with faction " + Gui.Game.Empires[0].Faction);

		if (skipIntro)
		{
			yield return testService.WaitForMainTurnAndSkipCutscene();
		}
		else
		{
			yield return testService.WaitForMainTurn();
		}

		Jenkins.Log("Starting autotest for " + numTurns + " turns");

		// Slot 0 is handed to the AI for the length of the automatic turns and taken back
		// afterwards, before any screen is checked.
		yield return testService.ActivateAIOnSlot(0, true);

		// Runs numTurns turns and allows turnDuration seconds for each.
		yield return testService.LaunchAutoTurn(numTurns, turnDuration);

		yield return testService.ActivateAIOnSlot(0, false);

		yield return Coroutine.WaitForSeconds(3F); // wait to ensure every callbacks are called

		// Hides modal windows left open by the turns, so CheckInGameScreens can find no modal
		// visible.
		Gui.GuiService.HideAllModalWindows(false);

		yield return Coroutine.WaitForSeconds(1F);

		// If the game ended during the automatic turns, the screen checks, performance check and
		// save round trip are all skipped, and only the final close runs.
		if (!testService.IsGameEnded())
		{
			Jenkins.Log("Checking in game screens");
			yield return CheckInGameScreens();

			// The thresholds are fixed for every caller: 30 seconds of sampling, at least 20 FPS,
			// and at most 2 gen-0 collections.
			float duration = 30F;
			float minimumFramerate = 20F;
			int maxGarbageCollections = 2;

			if (checkPerformance)
			{
				Jenkins.Log("Checking performance for {0} seconds, required framerate {1}FPS, max allowed garbage collections : {2}",
					duration.ToString("F0"), minimumFramerate.ToString("F0"), maxGarbageCollections);
				yield return RunPerformanceTest(duration, minimumFramerate, maxGarbageCollections);
			}

			Jenkins.Log("Quicksaving");
			// A save, close and reload round trip checks that a game saved mid-session loads back
			// to its main turn.
			yield return testService.QuickSave();

			Jenkins.Log("Closing session");
			yield return testService.CloseSession();

			Jenkins.Log("Loading last save");
			yield return testService.WaitForWindow("MainMenuScreen");
			yield return Coroutine.WaitForSeconds(1F);
			yield return testService.LoadLastSave();
			yield return testService.WaitForMainTurn();
			yield return Coroutine.WaitForSeconds(1F);
		}

		Jenkins.Log("Closing session");
		// In the not-ended branch this closes the reloaded session; otherwise it closes the
		// session that played the turns.
		yield return testService.CloseSession();
	}

	private static IEnumerator RunFactionFastTest(string factionName)
	{
		ITestAutomationService testService = Services.GetService<ITestAutomationService>();

		yield return testService.WaitUntilReady();
		yield return testService.WaitForWindow("MainMenuScreen");

		Jenkins.Log("Configuring game settings for Faction({0}) test", factionName);
		yield return testService.SetDefaultGameSettings();

		yield return testService.SetGameSetting("GameSettings/Game/TutorialMode", "None");
		yield return testService.SetGameSetting("GameSettings/Game/CompetitorCount", "6");
		yield return testService.SetGameSetting("GameSettings/Game/GameSpeed", "Fast");
		yield return testService.SetGameSetting("GameSettings/Game/AnimationSpeedMultiplier", "4");
		yield return testService.SetGameSetting("GameSettings/Galaxy/GalaxySize", "Normal");
		yield return testService.SetGameSetting("GameSettings/Galaxy/GalaxyShape", "Random");
		// The order matters: randomizing first and then setting slot 0 leaves the tested faction
		// on slot 0. Doing it the other way round would overwrite it with the random faction.
		yield return ConfigureRandomFactions(6);
		yield return testService.SetSlotFaction(0, factionName);

		yield return RunAutotestSession(49, false, checkPerformance : true, turnDuration : 3F);
	}

	private static IEnumerator CheckInGameScreens()
	{
		ITestAutomationService testService = Services.GetService<ITestAutomationService>();
		IGuiGameWindowService guiGameWindowService = Gui.GuiGameWindowService;

		// Screens are opened only from normal view with no modal showing; otherwise the step is
		// logged and skipped without failing the test.
		if (!guiGameWindowService.IsAnyModalVisible && guiGameWindowService.IsInNormalView)
		{
			// Eight screens are opened in turn, each followed by a one-second pause, and only the
			// last one is hidden explicitly.
			yield return testService.OpenWindow("EmpireScreen");
			yield return Coroutine.WaitForSeconds(1F);
			yield return testService.OpenWindow("SenateScreen");
			yield return Coroutine.WaitForSeconds(1F);
			yield return testService.OpenWindow("EconomyScreen");
			yield return Coroutine.WaitForSeconds(1F);
			yield return testService.OpenWindow("TechnologyScreen");
			yield return Coroutine.WaitForSeconds(1F);
			yield return testService.OpenWindow("MilitaryScreen");
			yield return Coroutine.WaitForSeconds(1F);
			yield return testService.OpenWindow("NarrativeScreen");
			yield return Coroutine.WaitForSeconds(1F);
			yield return testService.OpenWindow("AcademyScreen");
			yield return Coroutine.WaitForSeconds(1F);
			yield return testService.OpenWindow("DiplomacyScreen");
			yield return Coroutine.WaitForSeconds(1F);
			yield return testService.HideWindow("DiplomacyScreen");
			yield return Coroutine.WaitForSeconds(1F);
		}
		else
		{
			Jenkins.Log("We can't check In Game Screens because we are not in normal view or a modal is already opened.");
		}
	}

	private static IEnumerator CreateBattleAndLaunch(int attackerIndex, int defenderIndex, List<GameNode> battleArenas)
	{
		ITestAutomationService testService = Services.GetService<ITestAutomationService>();

		// Control switches to the attacker's empire before its fleets and orders are prepared.
		yield return testService.SwitchToEmpire(attackerIndex);

		Game game = Gui.Game;
		Empire attackerEmpire = game.Empires[attackerIndex];
		Empire defenderEmpire = game.Empires[defenderIndex];

		Jenkins.Log("Preparing battle between empire " + attackerIndex + "(" + attackerEmpire.Faction.Name + ") and empire " + defenderIndex + "(" + defenderEmpire.Faction.Name + ")");

		GameNode[] gameNodes = game.Galaxy.GameNodes;

		int availableGamesNodesNumber = 0;
		// Counts the nodes visible to both empires, the pool that arenas are drawn from.
		for (int i = 0; i < gameNodes.Length; i++)
		{
			if (!gameNodes[i].Visibility.IsInvisible(attackerEmpire) && !gameNodes[i].Visibility.IsInvisible(defenderEmpire))
			{
				availableGamesNodesNumber++;
			}
		}

		// When no more arenas are possible than have already been used, the used list is emptied so
		// that earlier arenas can be picked again.
		if (availableGamesNodesNumber <= battleArenas.Count)
		{
			// Example: with 3 nodes visible to both empires and 3 already in the list, the list is
			// emptied, and the first shared node can be picked again.
			battleArenas.Clear();
		}

		GameNode selectedArena = null;
		// Takes the first node, in galaxy array order, that both empires can see and that is not
		// already in the used list.
		for (int j = 0; j < gameNodes.Length; j++)
		{
			if (!gameNodes[j].Visibility.IsInvisible(attackerEmpire) && !gameNodes[j].Visibility.IsInvisible(defenderEmpire) &&
				!battleArenas.Contains(gameNodes[j]))
			{
				selectedArena = gameNodes[j];
				break;
			}
		}

		// The test fails here if no node is visible to both empires.
		Assert.IsNotNull(selectedArena);

		// Moves the galaxy view to the chosen arena before fleets are spawned there.
		Gui.GuiGameWindowService.RequestGalaxyOverviewViewLevel(selectedArena.GalaxyPosition);

		// For star systems the log line also carries the system type.
		if(selectedArena is StarSystemNode)
		{
			StarSystemNode selectedArenaAsStarSystem = (selectedArena as StarSystemNode);
			Jenkins.Log("Selected Arena: " + selectedArena.LocalizedName + "(" + selectedArenaAsStarSystem.Type.ToString());
		}
		else
		{
			Jenkins.Log("Selected Arena: " + selectedArena.LocalizedName);
		}

		// Recorded before spawning, so the next pair avoids this node even if this battle stops
		// early.
		battleArenas.Add(selectedArena);

		Jenkins.Log("Spawning fleets");
		// Both fleets are created on the same node, which is what brings them into one encounter
		// once war is declared.
		yield return SpawnShips(attackerEmpire, selectedArena);
		yield return SpawnShips(defenderEmpire, selectedArena);

		yield return testService.QuickSave();

		Jenkins.Log("Starting war");
		// Declares war from attacker to defender, so that the attack action becomes available to
		// the attacker's fleet.
		Order orderDeclareWar = new OrderChangeDiplomaticRelationState(attackerIndex, defenderIndex, DiplomaticRelationState.Names.Major.War, false);
		yield return PostOrder(orderDeclareWar);

		Fleet attackFleet = null;
		DepartmentOfDefense department = attackerEmpire.GetAgency<DepartmentOfDefense>();
		var fleets = department.Fleets;
		if (fleets.Count > 0)
		{
			// The last fleet in the attacker's list is used as the attacking fleet.
			attackFleet = fleets[fleets.Count - 1];
		}

		EntityActionDefinition attackDefinition = Databases.GetDatabase<EntityActionDefinition>().GetValue("AttackFleetAction");
		List<FailureInfo> failures = new List<FailureInfo>();
		// When no context is available, GetAvailableContext leaves the reasons in failures.
		EntityActionContext context = attackDefinition.GetAvailableContext(attackFleet, failures);

		if (context == null)
		{
			string failureMessage = string.Empty;
			// Joins the failures with commas; for example, two failures A and B give "A, B".
			for (int k = 0; k < failures.Count; k++)
			{
				failureMessage += failures[k];
				if (k < failures.Count - 1)
				{
					failureMessage += ", ";
				}
			}

			Game.LogError("Failed to retrieve a valid AttackFleetAction context for BattleTest: {0}", failureMessage);
			// Ends this battle early without waiting for the battle screen; the caller's loop goes
			// on to the next pair.
			yield break;
		}

		Jenkins.Log("Starting battle");
		Order order = new OrderEntityAction(attackerIndex, attackDefinition, attackFleet, context);
		yield return PostOrder(order);

		IEncounterRepositoryService encounterRepository = Services.GetService<IEncounterRepositoryService>();

		Jenkins.Log("Submitting encounter information");

		// Only the first ongoing encounter is handled, because of the break after both groups are
		// set up.
		foreach (Encounter encounter in encounterRepository.Encounters)
		{
			if (encounter.State == Encounter.EncounterState.Ongoing)
			{
				// Both sides are switched to manual mode, and a group setup is submitted only when
				// that side's empire leads its group.
				EncounterGroup attackEncounterGroup = encounter.GetGroupByEmpireIndex(attackerEmpire.Index);
				OrderSetEncounterContendersMode orderSetContenderModeAttacker =
					new OrderSetEncounterContendersMode(encounter.GUID, attackEncounterGroup.Index, attackerEmpire.Index, EncounterMode.Manual);

				yield return PostOrder(orderSetContenderModeAttacker);

				if (attackEncounterGroup.Leader.Empire.Index == attackerEmpire.Index)
				{
					OrderSubmitEncounterGroupSetup orderSubmitGroupSetup =
						new OrderSubmitEncounterGroupSetup(encounter.GUID, attackEncounterGroup.Index, attackEncounterGroup.Setup);

					yield return PostOrder(orderSubmitGroupSetup);
				}

				EncounterGroup defenseEncounterGroup = encounter.GetGroupByEmpireIndex(defenderEmpire.Index);
				OrderSetEncounterContendersMode orderSetContenderModeDefender =
					new OrderSetEncounterContendersMode(encounter.GUID, defenseEncounterGroup.Index, defenderEmpire.Index, EncounterMode.Manual);

				yield return PostOrder(orderSetContenderModeDefender);

				if (defenseEncounterGroup.Leader.Empire.Index == defenderEmpire.Index)
				{
					OrderSubmitEncounterGroupSetup orderSubmitGroupSetup =
						new OrderSubmitEncounterGroupSetup(encounter.GUID, defenseEncounterGroup.Index, defenseEncounterGroup.Setup);

					yield return PostOrder(orderSubmitGroupSetup);
				}

				break;
			}
		}

		Jenkins.Log("Battle validated");

		yield return testService.WaitForWindow("BattleScreen");

		Jenkins.Log("Battle started");

		// After 15 seconds, the camera is cycled through the static, mouse-controlled and auto
		// modes by sending the mode number to the window's callback, with 2 seconds spent in each.
		yield return Coroutine.WaitForSeconds(15f);

		var battleScreen = Gui.GuiService.GetWindow<BattleScreen>(true); 
		int selection = (int)BattleCameraManager.Mode.Static;
		battleScreen.gameObject.SendMessage("OnSwitchCameraModeCb", selection);
		yield return Coroutine.WaitForSeconds(2f);

		selection = (int)BattleCameraManager.Mode.MouseControlled;
		battleScreen.gameObject.SendMessage("OnSwitchCameraModeCb", selection);
		yield return Coroutine.WaitForSeconds(2f);

		selection = (int)BattleCameraManager.Mode.Auto;
		battleScreen.gameObject.SendMessage("OnSwitchCameraModeCb", selection);
		yield return Coroutine.WaitForSeconds(2f);

		// Scan view is toggled twice with a pause in between, so it ends in the state it started
		// in.
		Gui.GuiGameWindowService.ToggleScanView();
		yield return Coroutine.WaitForSeconds(3f);
		Gui.GuiGameWindowService.ToggleScanView();

		// The battle counts as over once the battle screen hides.
		yield return testService.WaitForWindowHide("BattleScreen");

		Jenkins.Log("Battle ended");
		yield return Coroutine.WaitForSeconds(1f);
	}

	private static IEnumerator SpawnShips(Empire empire, GameNode arena)
	{
		string factionShortName = empire.Faction.Name;

		// Strips the "Faction" prefix to build design names; for example, FactionSophons becomes
		// Sophons, which gives Sophons_SmallAttack. A name shorter than the prefix makes
		// String.Remove throw ArgumentOutOfRangeException.
		factionShortName = factionShortName.Remove(0, "Faction".Length);

		Dictionary<StaticString, int> shipsCollection = new Dictionary<StaticString, int>(); 
		// Eleven ships in total, or twelve for Vampirilis, which also gets a mothership.
		shipsCollection.Add(factionShortName + "_SmallAttack", 1);
		shipsCollection.Add(factionShortName + "_SmallSupport", 4);
		shipsCollection.Add(factionShortName + "_MediumAttack", 2);
		shipsCollection.Add(factionShortName + "_MediumDefense", 2);
		shipsCollection.Add(factionShortName + "_LargeCarrier_FBAutotest", 2);

		if (factionShortName == "Vampirilis")
		{
			shipsCollection.Add(factionShortName + "_Mothership", 1);
		}

		// A single order creates the whole fleet at the arena's node position.
		Order order = new OrderCreateFleetFromShipDesignName(empire.Index, arena.NodePosition, shipsCollection);
		yield return PostOrder(order);
	}

	static IEnumerator LaunchGenerationScenario(string competitors, string galaxySize, string galaxyShape, string galaxyDensity)
	{
		ITestAutomationService testService = Services.GetService<ITestAutomationService>();
		yield return testService.WaitForWindow("MainMenuScreen");

		Jenkins.Log("Configuring game settings for galaxy generation: Competitors={0}, Galaxy Size={1}, GalaxyShape={2}, GalaxyDensity={3}",
			competitors, galaxySize, galaxyShape, galaxyDensity);
		yield return testService.SetDefaultGameSettings();

		yield return testService.SetGameSetting("GameSettings/Game/TutorialMode", "None");
		// The competitor count goes in as the string the caller passes, just like the galaxy
		// values.
		yield return testService.SetGameSetting("GameSettings/Game/CompetitorCount", competitors);
		yield return testService.SetGameSetting("GameSettings/Galaxy/GalaxySize", galaxySize);
		yield return testService.SetGameSetting("GameSettings/Galaxy/GalaxyShape", galaxyShape);
		yield return testService.SetGameSetting("GameSettings/Galaxy/GalaxyDensity", galaxyDensity);

		yield return testService.OpenLobbyAndWatchSessionOpening(SessionMode.Standalone);

		yield return Coroutine.WaitForSeconds(1F);

		// The session is fetched after the lobby opens; AssertNotNull stops the test if there is
		// no session service.
		ISessionService sessionService = Services.GetService<ISessionService>();
		Gui.AssertNotNull(sessionService);
		Session session = sessionService.Session;

		yield return testService.StartSession();

		// Logs what the session stores, so that requested values such as Random can be compared
		// with the effective ones.
		Jenkins.Log("Effective settings: Competitors={0}, Galaxy Size={1}, GalaxyShape={2}, GalaxyDensity={3}",
			competitors,
			session.GetLobbyData(LobbyData.WorldSettings.GalaxySize),
			session.GetLobbyData(LobbyData.WorldSettings.GalaxyShape),
			session.GetLobbyData(LobbyData.WorldSettings.GalaxyDensity)
		);

		yield return testService.ActivateAllAIs();
		yield return testService.WaitForMainTurnAndSkipCutscene();
		yield return Coroutine.WaitForSeconds(2F);
		yield return testService.CloseSession();

		Jenkins.Log("Generation successful");

		// Waits one more frame before the next scenario starts.
		yield return null;
	}

	static IEnumerator RunPerformanceTest(float samplingDuration, float minExpectedFramerate, int maxGarbageCollections)
	{
		ITestAutomationService testService = Services.GetService<ITestAutomationService>();

		// Snapshots the frame count and the gen-0 collection count, so that the differences over
		// the sampling window can be taken afterwards.
		int numFrames = Time.frameCount;
		int numGarbageCollections = GC.CollectionCount(0);

		DateTime samplingStart = System.DateTime.Now;
		counter.Start();

		float time = (float)(System.DateTime.Now - samplingStart).TotalSeconds;
		// Yields one frame per pass until at least samplingDuration seconds have elapsed, so time
		// ends at or just above the requested duration.
		while (time < samplingDuration)
		{
			time = (float)(System.DateTime.Now - samplingStart).TotalSeconds;
			yield return null;
		}

		counter.Stop();

		numFrames = Time.frameCount - numFrames;
		numGarbageCollections = GC.CollectionCount(0) - numGarbageCollections;
		// Example: 900 frames over 30.0 seconds gives 30 FPS, which passes a 20 FPS minimum.
		float fps = numFrames / time;

		Jenkins.Log("Performance test complete in {0} seconds, framerate {1} FPS, garbage collections : {2}",
			time.ToString("F0"), fps.ToString("F0"), numGarbageCollections);

		if (fps < minExpectedFramerate)
		{
			Assert.Fail("Framerate is too low: {0}FPS, while {1}FPS was expected", fps.ToString("F0"), minExpectedFramerate.ToString("F0"));
		}

		// Example: 3 collections with a limit of 2 fails the test.
		if (numGarbageCollections > maxGarbageCollections)
		{
			Assert.Fail("Too many garbage collections in {0} seconds: {1} garbage collections detected ", time.ToString("F0"), numGarbageCollections);
		}
	}

	// Post an order and wait until it is processed
	private static IEnumerator PostOrder(Order order)
	{
		IPlayerControllerRepositoryService playerControllerRepositoryService = Services.GetService<IPlayerControllerRepositoryService>();
		// The flag is set before posting, so a callback raised during the PostOrder call can still
		// clear it; setting it afterwards would overwrite that clear and leave the loop waiting.
		_isExecutingAnOrder = true;
		Ticket ticket;
		playerControllerRepositoryService.ActivePlayerController.PostOrder(order, out ticket, new EventHandler<TicketRaisedEventArgs>(TestAutomationCatalog.OnOrderProcessed));

		// Checks once per frame until OnOrderProcessed clears the flag.
		while (_isExecutingAnOrder)
		{
			yield return null;
		}

		yield break;
	}

	// Method to handle the ticket and indicate that the order is correctly processed
	private static void OnOrderProcessed(object sender, TicketRaisedEventArgs e)
	{
		// Results other than Processed are logged as errors, but the flag is still cleared, so the
		// waiting caller carries on.
		if (e.Result != PostOrderResponse.Processed)
		{
			Game.LogError("{0} was {1}", e.Order.GetType(), e.Result);
		}

		_isExecutingAnOrder = false;
	}

	// ==================================================================
	// Private members
	// ==================================================================

	private static HighPerformanceCounter counter = new HighPerformanceCounter(0.5F);
	/// <summary>
	/// The only link between PostOrder and OnOrderProcessed; being a single static flag, it
	/// supports awaiting just one order at a time.
	/// </summary>
	private static bool _isExecutingAnOrder = false;
}

/// <summary>
/// Wrapper class for the custom SteamManager
/// </summary>
[System.Serializable]
public class SteamManager : Cyrotor.Unity.Steam.SteamManager
{
}

/// <summary>
/// Wrapper class for the custom SteamNetworkingManager
/// </summary>
[System.Serializable]
public class SteamNetworkingManager : Cyrotor.Unity.Steam.SteamNetworkingManager
{
}
