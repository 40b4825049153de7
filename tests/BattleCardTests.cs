using System.IO;
using System.Linq;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using UnityEngine;
using Xunit;

public class BattleCardTests {
	private static Transform camera;

	/// <summary>
	/// Starts the game with the galaxy view's camera, and plays until the battle of turn 1 plays in
	/// the galaxy view.
	/// </summary>
	private static GalaxyEncounter PlayUntilWatched(params string[] windows) {
		BattleCardTests.camera = new GameObject("Camera").AddComponent<GalaxyViewCamera>().transform;
		TestSetup.StartGame(2, windows);
		GalaxyEncounter battle = null;
		TestSetup.PlayUntil(() => (battle = Object.FindObjectsOfType<GalaxyEncounter>().FirstOrDefault(candidate => candidate.IsWatching)) != null);
		return battle;
	}

	/// <summary>With the camera above the ship at the distance, a frame played: the card that shows over it, if any.</summary>
	private static string ShownCard(IDockHolderEntityCardProvider ship, float distance) {
		BattleCardTests.camera.position = ship.GuiBattleCardHolder.Position + new Vector3(0f, distance, 0f);
		EngineLoop.Frame();
		return ship.BattleEntityCards.Where(card => card.AgeTransform.Visible).Select(card => card.GetType().Name).SingleOrDefault();
	}

	private static void End() {
		TestSetup.EndGame();
		Object.Destroy(BattleCardTests.camera.gameObject);
	}

	[Fact]
	public void AShipsCardIsDetailedNearTheCameraSimplifiedFartherAndHiddenBeyondItsMaximumDistance() {
		// After turn 2, the player watches the battle of turn 1 from the report's watch button.
		GalaxyEncounter battle = BattleCardTests.PlayUntilWatched(typeof(GalaxyEncounter).Name);
		Assert.Equal(2, battle.FlotillaCardControllers.Count);
		Assert.Equal(3, battle.ShipCardProviders.Count);
		// Out of the scan view, the flotilla's card hides, and leaves its ships' cards alone.
		battle.FlotillaCardControllers[0].IsInScanView = false;
		IDockHolderEntityCardProvider scout = battle.ShipCardProviders[0];

		// The cards of a ship are detailed up to 15 away, simplified up to 40, and hidden beyond.
		Assert.Equal("BattleShipCardDetailed", BattleCardTests.ShownCard(scout, 10f));
		Assert.Equal("BattleShipCardSimple", BattleCardTests.ShownCard(scout, 30f));
		Assert.Null(BattleCardTests.ShownCard(scout, 45f));
		Assert.False(scout.IsVisible);
		Assert.Equal("BattleShipCardDetailed", BattleCardTests.ShownCard(scout, 5f));
		BattleCardTests.End();
	}

	[Fact]
	public void AVisibleFlotillaCardHidesItsShipsCards() {
		GalaxyEncounter battle = BattleCardTests.PlayUntilWatched(typeof(GalaxyEncounter).Name);
		BattleFlotillaCardController flotilla = battle.FlotillaCardControllers[0];
		IDockHolderEntityCardProvider scout = battle.ShipCardProviders[0];
		Assert.Equal("BattleShipCardDetailed", BattleCardTests.ShownCard(scout, 10f));
		Assert.False(flotilla.BattleFlotillaCard.AgeTransform.Visible);

		// In the overview, the flotilla's card shows however near the camera, and its ships' do not.
		flotilla.IsInOverview = true;
		Assert.Null(BattleCardTests.ShownCard(scout, 10f));
		Assert.True(flotilla.BattleFlotillaCard.AgeTransform.Visible);
		Assert.Equal("1", flotilla.BattleFlotillaCard.FlotillaTitleLabel.Text);
		flotilla.IsInOverview = false;
		Assert.Equal("BattleShipCardDetailed", BattleCardTests.ShownCard(scout, 10f));
		BattleCardTests.End();
	}

	[Fact]
	public void AShipsCardHidesAsItsDestructionCompletes() {
		GalaxyEncounter battle = BattleCardTests.PlayUntilWatched(typeof(GalaxyEncounter).Name);
		IDockHolderEntityCardProvider corvette = battle.ShipCardProviders[2];
		Assert.Equal("BattleShipCardDetailed", BattleCardTests.ShownCard(corvette, 10f));

		// Halfway through the watch, the Sophons' corvette is destroyed: its card shows no more.
		TestSetup.PlayUntil(() => !corvette.GuiBattleCardHolder.IsActive);
		Assert.False(corvette.IsVisible);
		Assert.Null(BattleCardTests.ShownCard(corvette, 10f));
		BattleCardTests.End();
	}

	[Fact]
	public void ACardBoundToAHolderOfTheWrongKindLogsIt() {
		// With the watch setting on, the player's battle plays as soon as it is fought.
		Amplitude.Unity.Framework.Application.Registry.SetValue(BattleSetupNotificationWindow.WatchSpaceBattleToggleRegistryPath, true);
		GalaxyEncounter battle = BattleCardTests.PlayUntilWatched();
		Amplitude.Unity.Framework.Application.Registry.SetValue(BattleSetupNotificationWindow.WatchSpaceBattleToggleRegistryPath, false);

		BattleFlotillaCard card = battle.FlotillaCardControllers[0].BattleFlotillaCard;
		TextWriter error = System.Console.Error;
		StringWriter log = new StringWriter();
		System.Console.SetError(log);
		card.Bind(battle.ShipCardProviders[0].GuiBattleCardHolder, battle, null);
		card.Show();
		System.Console.SetError(error);
		Assert.Contains("The BattleFlotillaCard's GuiBattleCardHolder is not a GalaxyEncounterFlotilla.", log.ToString());
		BattleCardTests.End();
	}

	[Fact]
	public void WithTheWatchSettingOnTheBattleFoughtPlaysToItsEndBeforeTheNextTurnEnds() {
		BattleCardTests.camera = new GameObject("Camera").AddComponent<GalaxyViewCamera>().transform;
		Game game = TestSetup.StartGame(3);
		TestSetup.PlayUntil(() => game.Turn == 1 && Services.GetService<IEndTurnService>().CanEndTurn());
		AdvancedEncounterPlayModalWindow window = Services.GetService<IGuiService>().GetWindow<AdvancedEncounterPlayModalWindow>(false);
		Assert.True(window.WatchBattleToggle.Switch());

		// The player retreats from the battle of turn 1: there is nothing to watch.
		Encounter retreated = window.Encounter;
		Gui.GetActivePlayerController().PostOrder(new OrderSetEncounterContendersMode(retreated.GUID, window.PlayerEncounterGroup.Index, 0, EncounterMode.Retreat));
		Assert.True(window.StartBattleButton.GetComponent<AgeControlButton>().Activate());
		TestSetup.PlayUntil(() => game.Turn == 2 && Services.GetService<IEndTurnService>().CanEndTurn());
		Assert.True(retreated.HasAnyContenderRetreated);
		Assert.False(retreated.HasBeenWatched);

		// The raiders met the home guard again, and the battle fought to its end plays.
		Assert.True(window.StartBattleButton.GetComponent<AgeControlButton>().Activate());
		GalaxyEncounter battle = null;
		TestSetup.PlayUntil(() => (battle = Object.FindObjectsOfType<GalaxyEncounter>().FirstOrDefault(candidate => candidate.IsWatching)) != null);
		GalaxyEncounterShip[] ships = battle.ShipCardProviders.Select(provider => (GalaxyEncounterShip)provider.GuiBattleCardHolder).ToArray();
		Amplitude.Unity.Framework.Application.Registry.SetValue(BattleSetupNotificationWindow.WatchSpaceBattleToggleRegistryPath, false);

		// Halfway through, each ship took the damage of the battle; the turn ends after the watch.
		TestSetup.PlayUntil(() => !battle.IsWatching);
		Assert.Equal(3, game.Turn);
		Assert.Equal(ships.Select(ship => ship.EncounterShip.Ship.Health), ships.Select(ship => ship.Health));
		Assert.Contains(ships, ship => ship.EncounterShip.DamageReceived > 0f);
		BattleCardTests.End();
	}
}
