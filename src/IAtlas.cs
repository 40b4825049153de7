/// <summary>
/// A texture into which images are packed.
/// </summary>
public interface IAtlas {
}
