// Stand-in for the GUI framework's AgeTooltip: the text that a GUI element shows on hover.
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class AgeTooltip : MonoBehaviour {
		public string Content { get; set; }

		public void ReleaseData() {
			this.Content = null;
		}
	}
}
