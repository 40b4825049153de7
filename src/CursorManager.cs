using System;
using System.Collections;
using Amplitude.Unity.Framework;

/// <summary>
/// The cursor service: the cursor that the player holds over the galaxy view is the GUI's
/// (Gui.Cursor), made anew of its class when it changes; it keeps the target selected last.
/// </summary>
public class CursorManager : Manager, ICursorService {
	public object CurrentCursor {
		get { return Gui.Cursor; }
	}

	public CursorTarget SelectedTarget { get; private set; }

	public override IEnumerator BindServices() {
		yield return base.BindServices();
		Services.AddService<ICursorService>(this);
	}

	public void ChangeCursor(Type cursorType, params object[] parameters) {
		Gui.Cursor = Activator.CreateInstance(cursorType, parameters);
	}

	public void Select(CursorTarget cursorTarget) {
		this.SelectedTarget = cursorTarget;
	}

	protected override void Releasing() {
		Services.RemoveService<ICursorService>();
		base.Releasing();
	}
}
