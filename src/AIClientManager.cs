using System;
using System.Collections;
using Amplitude.Unity.AI.Client;
using Amplitude.Unity.Framework;

/// <summary>
/// The client of the AI players. Their decisions are the scenario's orders, which the game server
/// posts as each turn begins: the client processes from the turn's beginning until the turn can
/// end, its orders executed, and then sleeps.
/// </summary>
public class AIClientManager : Manager, IAIClientService {
	private IEndTurnService endTurnService;
	private AIClientState currentClientState = AIClientState.Sleeping;

	public event EventHandler<AIClientStateChangedEventArgs> CurrentClientStateChanged;

	public override IEnumerator BindServices() {
		yield return base.BindServices();
		yield return this.BindService<IEndTurnService>(service => this.endTurnService = service);
		this.endTurnService.GameClientStateChange += this.EndTurnService_GameClientStateChange;
		Services.AddService<IAIClientService>(this);
	}

	protected void Update() {
		if (this.currentClientState == AIClientState.Processing && this.endTurnService.CanEndTurn()) {
			this.ChangeState(AIClientState.Sleeping);
		}
	}

	protected override void Releasing() {
		Services.RemoveService<IAIClientService>();
		base.Releasing();
	}

	private void ChangeState(AIClientState state) {
		this.currentClientState = state;
		if (this.CurrentClientStateChanged != null) {
			this.CurrentClientStateChanged(this, new AIClientStateChangedEventArgs(state));
		}
	}

	private void EndTurnService_GameClientStateChange(object sender, GameClientStateChangeEventArgs e) {
		if (e.GameClientStateType == typeof(GameClientState_Turn_Begin)) {
			this.ChangeState(AIClientState.Processing);
		}
	}
}
