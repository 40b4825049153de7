using Amplitude;

/// <summary>
/// The luxuries of the populations, and the boosts that they give.
/// </summary>
public interface IPopulationsManagementService {
	StaticString GetPopulationLuxury(StaticString affinity);

	bool IsPopulationBoosted(int empireIndex, StaticString affinity);

	void BoostPopulation(int empireIndex, StaticString affinity);
}
