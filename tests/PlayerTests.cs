/*
 * Checks the change events and lookups of the player repository, and the active-controller rule of
 * the controller repository, both built directly without a started game. Entries are added through
 * Register and watched through each repository's event.
 */
using System.Collections.Generic;
using Amplitude.Interop.Steamworks;
using Xunit;

public class PlayerTests {
	[Fact]
	public void RegisterAndUnregisterRaiseChangesAndLookupsFindPlayers() {
		PlayerRepository repository = new PlayerRepository();
		List<PlayerRepositoryChangeAction> actions = new List<PlayerRepositoryChangeAction>();
		repository.OnChange += (sender, e) => actions.Add(e.Action);
		Player human = new Player(new MajorEmpire(0, "UnitedEmpire"), PlayerType.Graphical, PlayerLocation.Local, new SteamID(7UL));
		Player ai = new Player(new MajorEmpire(1, "Sophons"), PlayerType.AI, PlayerLocation.Local, new SteamID(9UL));
		repository.Register(human);
		repository.Register(ai);

		Assert.Same(ai, repository.GetPlayerByEmpireIndex(1));
		// An empire index with no registered player yields null rather than throwing.
		Assert.Null(repository.GetPlayerByEmpireIndex(5));
		// Steam is not running: a zero id stands for the graphical player.
		Assert.Same(human, repository.GetPlayerBySteamID(SteamID.Zero));
		Assert.Same(ai, repository.GetPlayerBySteamID(new SteamID(9UL)));

		repository.Unregister(ai);
		// Each Register raises Add and each Unregister raises Remove, in call order.
		Assert.Equal(new[] { PlayerRepositoryChangeAction.Add, PlayerRepositoryChangeAction.Add, PlayerRepositoryChangeAction.Remove }, actions);
		Assert.Equal(1, repository.Count);
		Assert.Null(repository.GetPlayerByEmpireIndex(1));
	}

	[Fact]
	public void ActivePlayerControllerChangesOnlyForAnotherEmpire() {
		PlayerControllerRepository repository = new PlayerControllerRepository();
		List<PlayerController> changes = new List<PlayerController>();
		repository.ActivePlayerControllerChange += (sender, e) => changes.Add(e.ActivePlayerController);
		Empire empire = new MajorEmpire(0, "UnitedEmpire");
		PlayerController first = new PlayerController(empire, null);
		repository.Register(first);
		repository.SetActivePlayerController(first);
		// A second controller for the same empire leaves the active one unchanged and raises no
		// event, so only the first set is recorded.
		repository.SetActivePlayerController(new PlayerController(empire, null));

		Assert.Equal(new[] { first }, changes);
		Assert.Same(first, repository.ActivePlayerController);
		Assert.Same(first, repository.GetPlayerControllerById(first.PlayerID));
		// An unknown id yields null.
		Assert.Null(repository.GetPlayerControllerById("Nobody"));
	}
}
