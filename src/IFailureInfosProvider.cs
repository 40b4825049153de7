/// <summary>
/// A wrapper that tells why the player cannot do what the cursor would do on it.
/// </summary>
public interface IFailureInfosProvider {
}
