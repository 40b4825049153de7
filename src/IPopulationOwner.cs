/// <summary>
/// An object of the game that holds populations of several affinities.
/// </summary>
public interface IPopulationOwner<TPopulation> where TPopulation : Population {
}
