/// <summary>
/// A wrapper that tells what it finally costs, in a context.
/// </summary>
public interface IFinalCostsProvider {
}
