using System;

/// <summary>
/// The player's cursor over the galaxy's 3D view: what it selects, and its kind.
/// </summary>
public interface ICursorService {
	void Select(CursorTarget cursorTarget);

	void ChangeCursor(Type cursorType, params object[] parameters);
}
