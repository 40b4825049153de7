/*
 * Event data that carries one GameSettingDefinition, set once at construction.
 */
using System;

public class SettingModifiedEventArgs : EventArgs {
	public SettingModifiedEventArgs(GameSettingDefinition settingDefinition) {
		this.SettingDefinition = settingDefinition;
	}

	public GameSettingDefinition SettingDefinition { get; private set; }
}
