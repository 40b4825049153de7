// Stand-in for the GUI framework's GuiButtonAligner: lays its visible child buttons out side by
// side, from left to right.
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class GuiButtonAligner : GuiBehaviour {
		public void Align() {
			float x = 0f;
			foreach (AgeTransform child in this.AgeTransform.Children) {
				if (child.Visible) {
					child.X = x;
					x += child.Width;
				}
			}
		}
	}
}
