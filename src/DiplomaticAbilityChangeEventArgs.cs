using System;

/// <summary>
/// A diplomatic ability that an empire gained or lost toward another.
/// </summary>
public class DiplomaticAbilityChangeEventArgs : EventArgs {
	public DiplomaticAbilityChangeEventArgs(DiplomaticAbilityDefinition diplomaticAbilityDefinition) {
		this.DiplomaticAbilityDefinition = diplomaticAbilityDefinition;
	}

	public DiplomaticAbilityDefinition DiplomaticAbilityDefinition { get; private set; }
}
