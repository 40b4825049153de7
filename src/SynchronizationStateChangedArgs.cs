/*
 * Event data for a change of session synchronization state. It carries the new and previous
 * states, a cooling-off period and an optional flag for a player in transition; the shorter
 * constructor sets the previous state to Unset.
 */
using Amplitude.Unity.Session;
using System;

public class SynchronizationStateChangedArgs : EventArgs {
	public SynchronizationStateChangedArgs(SynchronizationState syncState, SynchronizationState lastSyncState, int coolingOffPeriod, bool? playerInTransition = null) {
		this.SyncState = syncState;
		this.LastSyncState = lastSyncState;
		this.CoolingOffPeriod = coolingOffPeriod;
		this.PlayerInTransition = playerInTransition;
	}

	public SynchronizationStateChangedArgs(SynchronizationState syncState, int coolingOffPeriod, bool? playerInTransition = null)
		: this(syncState, SynchronizationState.Unset, coolingOffPeriod, playerInTransition) {
	}

	public SynchronizationState SyncState { get; private set; }

	public SynchronizationState LastSyncState { get; private set; }

	public int CoolingOffPeriod { get; private set; }

	public bool? PlayerInTransition { get; private set; }
}
