// Stand-in for the GUI framework's GuiPanel: a part of a window that its window loads, shows (fresh)
// and hides.
namespace Amplitude.Unity.Gui {
	public class GuiPanel : GuiBehaviour {
		public virtual void Load() {
		}

		public virtual void Unload() {
		}

		public bool Shown {
			get { return this.AgeTransform.Visible; }
		}

		public void Show(bool instant = false) {
			this.AgeTransform.Visible = true;
			this.RefreshNow();
		}

		public void Hide(bool instant = false) {
			this.AgeTransform.Visible = false;
		}

		public void RefreshNow() {
			this.Refresh();
		}

		protected virtual void Refresh() {
		}
	}
}
