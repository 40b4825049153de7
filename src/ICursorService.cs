using System;

/// <summary>
/// The cursor that the player holds over the galaxy view, and what it selects.
/// </summary>
public interface ICursorService {
	object CurrentCursor { get; }

	void ChangeCursor(Type cursorType, params object[] parameters);

	void Select(CursorTarget cursorTarget);
}
