// Stand-in for the GUI framework's IGuiService: the windows, by type, and showing and hiding them;
// the item that the player drags.
using System;

namespace Amplitude.Unity.Gui {
	public interface IGuiService {
		T GetWindow<T>(bool createIfMissing) where T : GuiWindow;

		GuiWindow GetWindow(Type type, bool createIfMissing);

		void ShowWindow(GuiWindow window, bool instant);

		void HideWindow(GuiWindow window, bool instant);

		DraggableItem ActiveDraggableItem { get; }
	}
}
