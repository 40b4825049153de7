/// <summary>
/// A wrapper that tells of a star system's defense: its stock, maximum, net change and ratio.
/// </summary>
public interface ISystemDefenseProvider {
}
