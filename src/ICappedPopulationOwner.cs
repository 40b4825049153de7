/// <summary>
/// A holder of populations that can hold no more than a maximum population.
/// </summary>
public interface ICappedPopulationOwner<TPopulation> : IPopulationOwner<TPopulation> where TPopulation : Population {
}
