/*
 * Starts scenario 2, plays to turn 1 and checks its empires, players, active controller, galaxy
 * layout and atlas, then ends the game and checks that its services are gone.
 */
using System.Linq;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Xunit;

public class StartTests {
	[Fact]
	public void ApplicationPlaysTheScenarioWithItsPlayersAndAtlasesThenReleases() {
		Game game = TestSetup.StartGame(2);
		TestSetup.PlayUntil(() => game.Turn == 1);
		IPlayerRepositoryService players = Services.GetService<IPlayerRepositoryService>();
		IPlayerControllerRepositoryService controllers = Services.GetService<IPlayerControllerRepositoryService>();

		Assert.Equal(new[] { "UnitedEmpire", "Sophons", "Lumeris" }, game.Empires.Select(empire => empire.LocalizedName));
		// Only two players are registered, although the game has three empires.
		Assert.Equal(new[] { PlayerType.Graphical, PlayerType.AI }, players.Select(player => player.Type));
		Assert.Same(game.Empires[0], controllers.ActivePlayerController.Empire);
		Assert.Equal("Vega", (string)game.Empires[1].GetAgency<DepartmentOfDefense>().Fleets[0].StarSystemNode.Name);
		// The galaxy holds two constellations of two star systems each.
		Assert.Equal(new[] { 2, 2 }, game.Galaxy.Constellations.Select(constellation => constellation.StarSystems.Length));
		Assert.True(Services.GetService<AtlasManager>().GetStaticAtlas("Icons") != null);

		TestSetup.EndGame();
		// After EndGame the turn reads 2, and the controller repository fetched earlier reports no
		// active controller.
		Assert.Equal(2, game.Turn);
		Assert.Null(Services.GetService<IPlayerRepositoryService>());
		Assert.Null(Services.GetService<AtlasManager>());
		Assert.Null(Services.GetService<IGameService>());
		Assert.Null(controllers.ActivePlayerController);
	}
}
