/// <summary>
/// An amount of a resource that something costs.
/// </summary>
public interface ICost {
	string ResourceName { get; }

	float Value { get; }
}
