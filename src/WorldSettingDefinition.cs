/*
 * Registry path is the galaxy prefix plus the setting name, so a name "Size" gives
 * "GameSettings/Galaxy/Size".
 */
using System.Xml.Serialization;
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

public class WorldSettingDefinition : GameSettingDefinition {
	[XmlIgnore]
	public override string RegistryPath {
		get {
			return (string)WorldSettingDefinition.RegistryPathPrefix + "/" + (string)this.Name;
		}
	}

	public static readonly StaticString RegistryPathPrefix = "GameSettings/Galaxy";

}
