// Stand-in for the GUI framework's DraggableItem: what the player may drag from a GUI element and
// drop on another, with the area that takes the mouse. There is no mouse: nothing is dragged.
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class DraggableItem : MonoBehaviour {
		public AgeControlDragArea DragArea;

		public enum DragDropItemStatus {
			Dragged,
			Receiver,
		}

		public bool CanDrag { get; set; }
	}
}
