/// <summary>
/// One image packed into an atlas.
/// </summary>
public interface IAtlasElement {
}
