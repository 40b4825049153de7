using Amplitude;

/// <summary>
/// Where constructibles are built: the categories of constructibles that it takes.
/// </summary>
public interface IConstructibleContext {
	StaticString[] ConstructibleCategories { get; }
}
