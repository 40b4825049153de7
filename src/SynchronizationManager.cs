using System;
using System.Collections;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Session;

/// <summary>
/// The synchronization of the session's game between its players: its state is the one that the
/// session's lobby data publish (GameSyncState, unset until a player sets it), told at the frame
/// that it changes.
/// </summary>
public class SynchronizationManager : Manager, ISynchronizationService {
	private SynchronizationState synchronizationState;

	public event EventHandler<SynchronizationStateChangedArgs> SynchronizationStateChanged;

	public override IEnumerator BindServices() {
		yield return base.BindServices();
		Services.AddService<ISynchronizationService>(this);
	}

	protected void Update() {
		ISessionService sessionService = Services.GetService<ISessionService>();
		Session session = sessionService != null ? sessionService.Session : null;
		SynchronizationState state = session != null ? (SynchronizationState)Enum.Parse(typeof(SynchronizationState), session.GetLobbyData(LobbyData.GameSyncState, "Unset")) : SynchronizationState.Unset;
		if (state != this.synchronizationState) {
			SynchronizationStateChangedArgs args = new SynchronizationStateChangedArgs(state, this.synchronizationState, 0);
			this.synchronizationState = state;
			if (this.SynchronizationStateChanged != null) {
				this.SynchronizationStateChanged(this, args);
			}
		}
	}

	protected override void Releasing() {
		Services.RemoveService<ISynchronizationService>();
		base.Releasing();
	}
}
