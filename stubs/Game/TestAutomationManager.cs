// Stand-in for the test automation framework's service, which plays the player's part in the
// functional tests through the game's own services: the game settings (kept among the player's
// choices in the application's registry, a galaxy setting only under a world setting definition's
// path), the slots' factions, the session and its lobby (which holds the galaxy settings), the
// game launched by the game manager from the scenario that holds the competitors (its first empires,
// each slot's faction given), the slots handed to the AI through the player repository, the turns
// ended through the end-turn service, the quick save and load through the game server, and the
// windows through the GUI service. A wait that lasts a minute of the game's time fails the test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Amplitude.Test;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Session;
using Cyrotor.Test;
using UnityEngine;

public class TestAutomationManager : Manager, ITestAutomationService {
	public const string CompetitorCountPath = "GameSettings/Game/CompetitorCount";

	public const string GameSpeedPath = "GameSettings/Game/GameSpeed";

	public const string RandomFaction = "FactionRandom";

	private const float Timeout = 60f;

	private readonly Dictionary<int, string> slotFactions = new Dictionary<int, string>();
	private byte[] lastSave;
	private SessionMode lastSaveSessionMode;

	private static GameManager GameManager {
		get { return (GameManager)Services.GetService<IGameService>(); }
	}

	private static SessionManager SessionManager {
		get { return (SessionManager)Services.GetService<ISessionService>(); }
	}

	private static IEndTurnService EndTurnService {
		get { return Services.GetService<IEndTurnService>(); }
	}

	public override IEnumerator BindServices() {
		yield return base.BindServices();
		Services.AddService<ITestAutomationService>(this);
	}

	public IEnumerator WaitUntilReady() {
		return this.WaitUntil(() => Gui.GuiService != null && TestAutomationManager.GameManager != null && TestAutomationManager.SessionManager != null, "The application's services are not bound.");
	}

	public IEnumerator WaitForWindow(string windowName) {
		Type type = this.FindWindowType(windowName);
		return this.WaitUntil(() => Gui.GuiService.GetWindow(type, false) != null && Gui.GuiService.GetWindow(type, false).Visible, "{0} does not show.", windowName);
	}

	public IEnumerator WaitForWindowHide(string windowName) {
		Type type = this.FindWindowType(windowName);
		return this.WaitUntil(() => Gui.GuiService.GetWindow(type, false) == null || !Gui.GuiService.GetWindow(type, false).Visible, "{0} does not hide.", windowName);
	}

	/// <summary>The window opens as the player's click opens it.</summary>
	public IEnumerator OpenWindow(string windowName) {
		this.FindWindowType(windowName);
		return this.GetComponent<EndlessSpace2Application>().OpenWindow(windowName);
	}

	public IEnumerator HideWindow(string windowName) {
		GuiWindow window = Gui.GuiService.GetWindow(this.FindWindowType(windowName), false);
		if (window != null) {
			Gui.GuiService.HideWindow(window, false);
		}
		return this.WaitForWindowHide(windowName);
	}

	/// <summary>The player's choices of game settings are forgotten, and so are the slots' factions.</summary>
	public IEnumerator SetDefaultGameSettings() {
		Amplitude.Unity.Framework.Application.Registry.RemoveValue("GameSettings");
		this.slotFactions.Clear();
		yield break;
	}

	/// <summary>A galaxy setting is stored through the world setting definition of its path; no other galaxy setting is.</summary>
	public IEnumerator SetGameSetting(string path, string value) {
		if (!path.StartsWith(WorldSettingDefinition.RegistryPathPrefix + "/")) {
			yield return this.SetGameOption(path, value);
			yield break;
		}
		WorldSettingDefinition definition = Databases.GetDatabase<WorldSettingDefinition>().GetValues().FirstOrDefault(candidate => candidate.RegistryPath == path);
		if (definition == null) {
			Assert.Fail("No world setting is defined at {0}.", path);
		}
		definition.SetValue(value);
	}

	public IEnumerator SetGameOption(string path, string value) {
		Amplitude.Unity.Framework.Application.Registry.SetValue(path, value);
		yield break;
	}

	public IEnumerator SetSlotFaction(int slot, string factionName) {
		if (factionName != TestAutomationManager.RandomFaction && Databases.GetDatabase<Faction>().GetValue(factionName) == null) {
			Assert.Fail("This game holds no faction {0}.", factionName);
		}
		this.slotFactions[slot] = factionName;
		yield break;
	}

	/// <summary>The session opens as a lobby, whose data are the galaxy settings, by their names.</summary>
	public IEnumerator OpenLobbyAndWatchSessionOpening(SessionMode sessionMode) {
		this.OpenSession(sessionMode);
		foreach (WorldSettingDefinition definition in Databases.GetDatabase<WorldSettingDefinition>().GetValues()) {
			TestAutomationManager.SessionManager.Session.SetLobbyData(definition.Name, definition.GetValue());
		}
		return this.WaitUntil(() => TestAutomationManager.SessionManager.Session != null, "The session does not open.");
	}

	/// <summary>
	/// The game is launched from the application's scenario, or else from the one with the fewest
	/// empires that holds the competitors: its first empires, one a slot, each with its slot's faction
	/// (a random slot's drawn from the factions), at the game's speed.
	/// </summary>
	public IEnumerator StartSession() {
		if (TestAutomationManager.SessionManager.Session == null) {
			Assert.Fail("No lobby is open.");
		}
		int competitors = Amplitude.Unity.Framework.Application.Registry.GetValue(TestAutomationManager.CompetitorCountPath, 0);
		XElement scenario = new[] { this.GetComponent<EndlessSpace2Application>().ScenarioFile }
			.Concat(Directory.GetFiles(Amplitude.Unity.Framework.Path.GetFullPath("Public/Scenarios"), "*.xml"))
			.Select(file => XDocument.Load(Amplitude.Unity.Framework.Path.GetFullPath(file)).Root)
			.Where(candidate => candidate.Elements("Empire").Count() >= competitors)
			.OrderBy(candidate => candidate.Elements("Empire").Count())
			.FirstOrDefault();
		if (scenario == null) {
			Assert.Fail("No scenario holds {0} empires.", competitors);
		}
		if (competitors > 0) {
			scenario.Elements("Empire").Skip(competitors).Remove();
		}
		XElement[] slots = scenario.Elements("Empire").ToArray();
		Faction[] factions = Databases.GetDatabase<Faction>().GetValues();
		foreach (KeyValuePair<int, string> slotFaction in this.slotFactions) {
			if (slotFaction.Key >= slots.Length) {
				Assert.Fail("The game has no slot {0}.", slotFaction.Key);
			}
			slots[slotFaction.Key].SetAttributeValue("Faction", slotFaction.Value == TestAutomationManager.RandomFaction ? (string)factions[UnityEngine.Random.Range(0, factions.Length)].Name : slotFaction.Value);
		}
		string gameSpeed = Amplitude.Unity.Framework.Application.Registry.GetValue<string>(TestAutomationManager.GameSpeedPath, null);
		if (gameSpeed != null) {
			scenario.SetAttributeValue("GameSpeed", gameSpeed);
		}
		return TestAutomationManager.GameManager.LaunchGame(new GameServer(scenario));
	}

	/// <summary>The game goes, once its turn has begun, and the session closes; the main menu shows again.</summary>
	public IEnumerator CloseSession() {
		if (TestAutomationManager.SessionManager.Session == null) {
			Assert.Fail("No session is open.");
		}
		if (TestAutomationManager.GameManager.Game != null) {
			yield return this.WaitForMainTurn();
			TestAutomationManager.GameManager.ReleaseGame();
		}
		TestAutomationManager.SessionManager.CloseSession();
		yield return null;
	}

	public IEnumerator WaitForMainTurn() {
		return this.WaitUntil(() => TestAutomationManager.EndTurnService.CanEndTurn(), "The turn does not begin.");
	}

	/// <summary>The intro's cutscene is the engine's: there is none to skip.</summary>
	public IEnumerator WaitForMainTurnAndSkipCutscene() {
		return this.WaitForMainTurn();
	}

	public IEnumerator ActivateAllAIs() {
		foreach (Empire empire in Gui.Game.EnumerableMajorEmpires) {
			yield return this.ActivateAIOnSlot(empire.Index, true);
		}
	}

	/// <summary>The slot's player leaves it, and an AI player takes it, or a player again.</summary>
	public IEnumerator ActivateAIOnSlot(int slot, bool active) {
		IPlayerRepositoryService players = Services.GetService<IPlayerRepositoryService>();
		Player player = players.GetPlayerByEmpireIndex(slot);
		if (player == null) {
			Assert.Fail("The game has no slot {0}.", slot);
		}
		PlayerType type = active ? PlayerType.AI : PlayerType.Graphical;
		if (player.Type != type) {
			players.Unregister(player);
			players.Register(new Player(player.Empire, type, player.Location, player.SteamID));
		}
		yield break;
	}

	/// <summary>The player's controller becomes that of the empire.</summary>
	public IEnumerator SwitchToEmpire(int empireIndex) {
		IPlayerControllerRepositoryControl controllers = (IPlayerControllerRepositoryControl)Services.GetService<IPlayerControllerRepositoryService>();
		controllers.SetActivePlayerController(Gui.Game.Empires[empireIndex].PlayerControllers.Client);
		yield break;
	}

	/// <summary>Each turn lasts its duration, then ends through the end-turn service, until the game ends.</summary>
	public IEnumerator LaunchAutoTurn(int turns, float turnDuration) {
		for (int count = 0; count < turns && !this.IsGameEnded(); count++) {
			yield return Amplitude.Coroutine.WaitForSeconds(turnDuration);
			yield return this.WaitForMainTurn();
			int turn = TestAutomationManager.EndTurnService.Turn;
			TestAutomationManager.EndTurnService.TryToEndTurn();
			yield return this.WaitUntil(() => TestAutomationManager.EndTurnService.Turn > turn && TestAutomationManager.EndTurnService.CanEndTurn(), "Turn {0} does not end.", turn);
		}
	}

	/// <summary>A game has ended once a victory is achieved.</summary>
	public bool IsGameEnded() {
		IVictoryManagementService victoryManagementService = Services.GetService<IVictoryManagementService>();
		return victoryManagementService == null || victoryManagementService.AchievedVictory != null;
	}

	public IEnumerator QuickSave() {
		if (TestAutomationManager.GameManager.Game == null) {
			Assert.Fail("No game runs.");
		}
		this.lastSave = TestAutomationManager.GameManager.GameServer.SaveGame();
		this.lastSaveSessionMode = TestAutomationManager.SessionManager.Session.SessionMode;
		yield break;
	}

	public IEnumerator LoadLastSave() {
		if (this.lastSave == null) {
			Assert.Fail("No game was saved.");
		}
		this.OpenSession(this.lastSaveSessionMode);
		return TestAutomationManager.GameManager.LaunchGame(new GameServer(this.lastSave));
	}

	protected override void Releasing() {
		Services.RemoveService<ITestAutomationService>();
		base.Releasing();
	}

	private void OpenSession(SessionMode sessionMode) {
		if (TestAutomationManager.SessionManager.Session != null) {
			Assert.Fail("A session is open already.");
		}
		TestAutomationManager.SessionManager.OpenSession(sessionMode);
	}

	private Type FindWindowType(string windowName) {
		Type type = EndlessSpace2Application.FindWindowType(windowName);
		if (type == null) {
			Assert.Fail("This game holds no window {0}.", windowName);
		}
		return type;
	}

	private IEnumerator WaitUntil(Func<bool> condition, string failure, params object[] args) {
		for (float waited = 0f; !condition(); waited += Time.deltaTime) {
			if (waited > TestAutomationManager.Timeout) {
				Assert.Fail(failure, args);
			}
			yield return null;
		}
	}
}
