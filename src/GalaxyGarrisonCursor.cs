/// <summary>
/// The kind of the player's cursor while it holds a garrison in the galaxy's 3D view.
/// </summary>
public class GalaxyGarrisonCursor {
}
