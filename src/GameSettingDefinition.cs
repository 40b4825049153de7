using System;
using Amplitude.Unity.Framework;

/// <summary>
/// A setting of the game, kept in the registry under its registry path, among the player's choices
/// (the application's registry); storing a changed value raises SettingModified.
/// </summary>
public abstract class GameSettingDefinition : DatatableElement {
	public static event EventHandler<SettingModifiedEventArgs> SettingModified;

	public abstract string RegistryPath { get; }

	public string GetValue() {
		return Amplitude.Unity.Framework.Application.Registry.GetValue<string>(this.RegistryPath, null);
	}

	public void SetValue(string value) {
		if (value != this.GetValue()) {
			Amplitude.Unity.Framework.Application.Registry.SetValue(this.RegistryPath, value);
			if (GameSettingDefinition.SettingModified != null) {
				GameSettingDefinition.SettingModified(this, new SettingModifiedEventArgs(this));
			}
		}
	}
}
