/// <summary>
/// A wrapper of a node of the galaxy that tells of the space roots grown there.
/// </summary>
public interface INodeRootsProvider {
}
