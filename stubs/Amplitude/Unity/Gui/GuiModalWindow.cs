// Stand-in for the GUI framework's GuiModalWindow: a window that keeps the player until it closes;
// the player's exit or right click closes it.
using Amplitude.Unity.Framework;

namespace Amplitude.Unity.Gui {
	public class GuiModalWindow : GuiWindow {
		public AgeTransform MainContainer;

		public virtual bool HandleInput(StaticString inputAction) {
			if (inputAction == InputAction.Exit || inputAction == InputAction.RightClick) {
				Services.GetService<IGuiService>().HideWindow(this, false);
				return true;
			}
			return false;
		}
	}
}
