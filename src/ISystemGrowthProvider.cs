/// <summary>
/// A wrapper that tells of a star system's growth toward its next population.
/// </summary>
public interface ISystemGrowthProvider {
}
