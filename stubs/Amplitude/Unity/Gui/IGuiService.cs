// Stand-in for the GUI framework's IGuiService: the windows, by type, and showing and hiding them;
// the item that the player drags.
using System;

namespace Amplitude.Unity.Gui {
	public interface IGuiService {
		T GetWindow<T>(bool createIfMissing) where T : GuiWindow;

		GuiWindow GetWindow(Type type, bool createIfMissing);

		void ShowWindow(GuiWindow window, bool instant);

		void ShowWindow<T>(bool instant) where T : GuiWindow;

		void HideWindow(GuiWindow window, bool instant);

		DraggableItem ActiveDraggableItem { get; }

		void ShowMessage(string message, MessageBoxType type, MessageBoxResultEventArgs.EventHandler handler, string title, string okText, string cancelText, object context = null);

		void RequestNewName(string description, string previousName, int maxChars, RenameModalWindow.RenameInputChanged inputChanged, RenameModalWindow.RenameInputValidated inputValidated);
	}
}
