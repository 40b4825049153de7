// Stand-in for the GUI framework's AgeTooltip: the text that a GUI element shows on hover, the class
// of tooltip that shows it, what it tells of and in which context, and where it stands.
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class AgeTooltip : MonoBehaviour {
		public string Content { get; set; }

		public string Class { get; set; }

		public object Target { get; set; }

		/// <summary>What the target is told of for, such as the empire whose it is.</summary>
		public object Context { get; set; }

		public AgeTransform Anchor { get; set; }

		public AgeTooltipAnchorMode AnchorMode { get; set; }

		public void ReleaseData() {
			this.Content = null;
		}
	}
}
