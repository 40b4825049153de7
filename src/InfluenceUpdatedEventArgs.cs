using System;

/// <summary>
/// The influence of the fleets of some empires has changed: the indices of those empires.
/// </summary>
public class InfluenceUpdatedEventArgs : EventArgs {
	public InfluenceUpdatedEventArgs(int[] empiresFleetWhoseInfluenceChanged) {
		this.EmpiresFleetWhoseInfluenceChanged = empiresFleetWhoseInfluenceChanged;
	}

	public int[] EmpiresFleetWhoseInfluenceChanged { get; private set; }
}
