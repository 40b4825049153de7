/// <summary>
/// The player's gameplay options.
/// </summary>
public interface IGameplayOptionsService {
	bool EnablePlanetDestructionCutscenes { get; }
}
