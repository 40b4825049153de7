using Amplitude;
using Amplitude.Collections;

/// <summary>
/// A wrapper of the decolonization of a star system that tells what the empire gets back: a
/// colonization ship, resources.
/// </summary>
public interface IDecolonizationEffectsProvider {
	bool ProvidesColonizationShip(ColonizedStarSystem colonizedStarSystem);

	Pair<StaticString, float>[] GetResources(ColonizedStarSystem colonizedStarSystem);
}
