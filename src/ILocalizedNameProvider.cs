/// <summary>
/// An object of the game that has a name to show.
/// </summary>
public interface ILocalizedNameProvider {
}
