using System;
using System.Collections;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Session;

/// <summary>
/// The game client, with its end-turn service. When a game has loaded, the client is launched and
/// ready, and the first turn begins: on the server, then on the client, which enters the turn's
/// main state, in which the player plays. Ending the turn wraps it up on the client, which then
/// locks the player's actions, then on the server, and the next turn begins in the same way. As the
/// game is released, so is the client.
/// It keeps the game's global timer, whose duration the session's lobby sets; a session on this
/// machine alone sets no turn timer, so the end of the turn is never counted down.
/// </summary>
public class GameClient : Manager, IEndTurnService {
	private bool endingTurn = true;

	private bool awaitingOrders;

	public event EventHandler<GameClientStateChangeEventArgs> GameClientStateChange;

	public event EventHandler<EndTurnTimeChangedEventArgs> EndTurnTimeChanged;

	public GameTimer GlobalGameTimer { get; private set; }

	public int Turn {
		get { return this.Game != null ? this.Game.Turn : 0; }
	}

	private GameManager GameManager {
		get { return Services.GetService<IGameService>() as GameManager; }
	}

	private Game Game {
		get { return this.GameManager != null ? this.GameManager.Game as Game : null; }
	}

	public override IEnumerator BindServices() {
		yield return base.BindServices();
		yield return this.BindService<IGameService>(service => service.GameChange += this.GameService_GameChange);
		Services.AddService<IEndTurnService>(this);
	}

	/// <summary>The turn can end once it has begun, and the orders posted in it are executed.</summary>
	public bool CanEndTurn() {
		return this.Game != null && !this.endingTurn && !this.GameManager.GameServer.HasPendingOrders;
	}

	public bool TryToEndTurn() {
		if (!this.CanEndTurn()) {
			return false;
		}
		this.endingTurn = true;
		this.StartCoroutine(this.EndTurn(this.Game, this.GameManager.GameServer));
		return true;
	}

	/// <summary>
	/// Once the orders posted in the turn's main state are executed, the client is ready again in
	/// that state, and tells so as when it entered it.
	/// </summary>
	protected void Update() {
		if (this.awaitingOrders && this.CanEndTurn() && this.GameClientStateChange != null) {
			this.GameClientStateChange(this, new GameClientStateChangeEventArgs(typeof(GameClientState_Turn_Main)));
		}
		this.awaitingOrders = this.Game != null && !this.endingTurn && this.GameManager.GameServer.HasPendingOrders;
	}

	protected override void Releasing() {
		Services.RemoveService<IEndTurnService>();
		base.Releasing();
	}

	private IEnumerator EndTurn(Game game, GameServer gameServer) {
		yield return this.RunState(new GameClientState_Turn_Finished(), game);
		yield return this.RunState(new GameClientState_Turn_FinishedAndLocked(), game);
		yield return gameServer.EndTurn(game);
		yield return this.BeginTurn(game, gameServer);
	}

	/// <summary>A game joined from a save continues its turn, which it enters as the player left it.</summary>
	private IEnumerator BeginTurn(Game game, GameServer gameServer) {
		bool continuesSavedTurn = gameServer.ContinuesSavedTurn;
		yield return gameServer.BeginTurn(game);
		yield return this.RunState(new GameClientState_Turn_Begin(), game);
		yield return this.RunState(new GameClientState_Turn_Main { ContinuesSavedTurn = continuesSavedTurn }, game);
		this.endingTurn = false;
	}

	private IEnumerator RunState(GameState gameState, Game game) {
		if (this.GameClientStateChange != null) {
			this.GameClientStateChange(this, new GameClientStateChangeEventArgs(gameState.GetType()));
		}
		yield return gameState.Run(game);
	}

	private void GameService_GameChange(object sender, GameChangeEventArgs e) {
		if (e.Action == GameChangeAction.Load) {
			this.endingTurn = true;
			this.GlobalGameTimer = new GameTimer(Services.GetService<ISessionService>().Session.GetLobbyData(LobbyData.GameSettings.GlobalTimerDuration, 0.0));
			this.StartCoroutine(this.RunState(new GameClientState_GameLaunchedAndReady(), (Game)e.Game));
			this.StartCoroutine(this.BeginTurn((Game)e.Game, this.GameManager.GameServer));
		} else if (e.Action == GameChangeAction.Releasing) {
			this.StartCoroutine(this.RunState(new GameClientState_Release(), (Game)e.Game));
		}
	}
}
