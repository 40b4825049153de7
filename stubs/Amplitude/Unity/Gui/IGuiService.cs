// Stand-in for the GUI framework's IGuiService: the windows, by type, and showing and hiding them;
// the item that the player drags; the message box and the rename window.
using System;

namespace Amplitude.Unity.Gui {
	public interface IGuiService {
		T GetWindow<T>(bool createIfMissing) where T : GuiWindow;

		GuiWindow GetWindow(Type type, bool createIfMissing);

		void ShowWindow(GuiWindow window, bool instant = false);

		void ShowWindow<T>(bool instant) where T : GuiWindow;

		void HideWindow(GuiWindow window, bool instant);

		void ShowMessage(string message, MessageBoxType type, MessageBoxResultEventArgs.EventHandler handler, string title, string okLabel, string cancelLabel, object userData);

		DraggableItem ActiveDraggableItem { get; }

		void HideWindow<T>() where T : GuiWindow;

		void HideAllModalWindows(bool instant);

		void ShowMessage(string message, MessageBoxType type, MessageBoxResultEventArgs.EventHandler handler, string title, string okTitle, string cancelTitle);

		void RequestNewName(string description, string currentName, int maxChars, RenameModalWindow.RenameInputChanged inputChanged, RenameModalWindow.RenameInputValidated inputValidated);
	}
}
