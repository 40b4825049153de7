/// <summary>
/// The galaxy view's own cursor, which selects what it points at.
/// </summary>
public class GalaxyCursor {
}
