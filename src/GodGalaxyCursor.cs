/// <summary>
/// The cursor of the galaxy view in god mode, the developers' cheat: while it is the GUI's cursor,
/// the GUI may change the game at a click.
/// </summary>
public class GodGalaxyCursor {
	public static bool IsGuiInGodMode() {
		return Gui.GetCursor() is GodGalaxyCursor;
	}
}
