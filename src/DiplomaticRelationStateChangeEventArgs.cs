using System;

/// <summary>
/// The relation of an empire toward another has changed state.
/// </summary>
public class DiplomaticRelationStateChangeEventArgs : EventArgs {
	public DiplomaticRelationStateChangeEventArgs(Empire empire, Empire empireWithWhichTheStatusChange, DiplomaticRelationState state) {
		this.Empire = empire;
		this.EmpireWithWhichTheStatusChange = empireWithWhichTheStatusChange;
		this.State = state;
	}

	public Empire Empire { get; private set; }

	public Empire EmpireWithWhichTheStatusChange { get; private set; }

	public DiplomaticRelationState State { get; private set; }
}
