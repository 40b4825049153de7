// Stand-in for the GUI framework's AgeControlDragArea: the area of a draggable item, which sends its
// methods to their objects as the mouse enters and leaves it.
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class AgeControlDragArea : AgeComponent {
		public GameObject OnMouseEnterObject { get; set; }

		public string OnMouseEnterMethod { get; set; }

		public GameObject OnMouseLeaveObject { get; set; }

		public string OnMouseLeaveMethod { get; set; }

		/// <summary>Whether a drag may start from it.</summary>
		public bool UseDragStarted { get; set; }
	}
}
