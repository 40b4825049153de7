using System;

/// <summary>
/// The synchronization of the session's game between its players, and its changes of state.
/// </summary>
public interface ISynchronizationService {
	event EventHandler<SynchronizationStateChangedArgs> SynchronizationStateChanged;
}
