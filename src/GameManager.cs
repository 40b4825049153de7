using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using UnityEngine;

/// <summary>
/// The application's game service: it launches a game from the game server, taking its ancillaries
/// through Ignite, BindServices (all at once, since some wait for the services of others),
/// OnGalaxyLoaded and LoadGame, then holds it, with the server that runs it, until it releases it;
/// meanwhile its ancillaries get the engine's frames.
/// </summary>
public class GameManager : Manager, IGameService {
	public event EventHandler<GameChangeEventArgs> GameChange;

	public IGame Game { get; private set; }

	public GameServer GameServer { get; private set; }

	public override IEnumerator BindServices() {
		yield return base.BindServices();
		Services.AddService<IGameService>(this);
	}

	public IEnumerator LaunchGame(GameServer gameServer) {
		this.OnGameChange(GameChangeAction.Launch, null);
		Game game = gameServer.CreateGame();
		foreach (GameAncillary ancillary in game.Ancillaries) {
			yield return ancillary.Ignite(game);
		}
		foreach (Coroutine binding in game.Ancillaries.Select(ancillary => this.StartCoroutine(ancillary.BindServices(game))).ToArray()) {
			yield return binding;
		}
		gameServer.JoinGame(game);
		foreach (GameAncillary ancillary in game.Ancillaries) {
			yield return ancillary.OnGalaxyLoaded(game.Galaxy);
		}
		foreach (GameAncillary ancillary in game.Ancillaries) {
			yield return ancillary.LoadGame(game);
		}
		this.Game = game;
		this.GameServer = gameServer;
		this.StartCoroutine(gameServer.Run());
		this.OnGameChange(GameChangeAction.Load, game);
	}

	public void ReleaseGame() {
		Game game = this.Game as Game;
		this.OnGameChange(GameChangeAction.Releasing, game);
		foreach (GameAncillary ancillary in game.Ancillaries) {
			ancillary.PreRelease();
		}
		foreach (GameAncillary ancillary in game.Ancillaries) {
			ancillary.UnbindServices(game);
		}
		foreach (GameAncillary ancillary in game.Ancillaries) {
			ancillary.Release();
		}
		this.GameServer.Release();
		this.Game = null;
		this.GameServer = null;
	}

	/// <summary>
	/// The engine's frame reaches the ancillaries of the game held, as it would the components of
	/// the game's object: those that update each frame do.
	/// </summary>
	protected void Update() {
		Game game = this.Game as Game;
		if (game == null) {
			return;
		}
		foreach (GameAncillary ancillary in game.Ancillaries) {
			MethodInfo update = ancillary.GetType().GetMethod("Update", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (update != null) {
				update.Invoke(ancillary, null);
			}
		}
	}

	protected override void Releasing() {
		Services.RemoveService<IGameService>();
		base.Releasing();
	}

	private void OnGameChange(GameChangeAction action, IGame game) {
		if (this.GameChange != null) {
			this.GameChange(this, new GameChangeEventArgs(action, game));
		}
	}
}
