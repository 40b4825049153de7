/// <summary>
/// A wrapper that tells, in a text, what resources it gives.
/// </summary>
public interface IResourcesProvider {
}
