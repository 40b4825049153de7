// Stand-in for the GUI framework's GuiPanel: a part of a window that its window loads, shows (fresh)
// and hides; its window's refresh refreshes it when it is dirty.
namespace Amplitude.Unity.Gui {
	public class GuiPanel : GuiBehaviour {
		public bool Dirty { get; set; }

		public bool Shown {
			get { return this.AgeTransform.Visible; }
		}

		public virtual void Load() {
		}

		public virtual void Unload() {
		}

		public void Show(bool instant = false) {
			this.AgeTransform.Visible = true;
			this.RefreshNow();
		}

		public void Hide(bool instant = false) {
			this.AgeTransform.Visible = false;
		}

		public void RefreshNow() {
			this.Dirty = false;
			this.Refresh();
		}

		protected virtual void Refresh() {
		}
	}
}
