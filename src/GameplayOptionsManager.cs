using System.Collections;
using Amplitude;
using Amplitude.Unity.Framework;

/// <summary>
/// The player's gameplay options, which the application's registry keeps as the player's settings:
/// the planet destruction cutscenes play unless the player turned them off.
/// </summary>
public class GameplayOptionsManager : Manager, IGameplayOptionsService {
	public static readonly StaticString EnablePlanetDestructionCutscenesRegistryPath = "Settings/Game/EnablePlanetDestructionCutscenes";

	public bool EnablePlanetDestructionCutscenes {
		get { return Amplitude.Unity.Framework.Application.Registry.GetValue(GameplayOptionsManager.EnablePlanetDestructionCutscenesRegistryPath, true); }
	}

	public override IEnumerator BindServices() {
		yield return base.BindServices();
		Services.AddService<IGameplayOptionsService>(this);
	}

	protected override void Releasing() {
		Services.RemoveService<IGameplayOptionsService>();
		base.Releasing();
	}
}
