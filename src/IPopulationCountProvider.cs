/// <summary>
/// A wrapper that tells how many population units a thing holds, as an empire sees it.
/// </summary>
public interface IPopulationCountProvider {
}
