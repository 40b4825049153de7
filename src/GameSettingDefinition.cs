using Amplitude.Unity.Framework;

/// <summary>
/// A setting of the game, kept in the registry under its registry path.
/// </summary>
public abstract class GameSettingDefinition : DatatableElement {
	public abstract string RegistryPath { get; }
}
