/// <summary>
/// A wrapper of a thing that an empire owns.
/// </summary>
public interface IOwnershipProvider {
}
