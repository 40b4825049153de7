// Stand-in for the GUI framework's AgeControlDragArea: the area of a draggable item, which sends its
// methods to their objects as the mouse enters and leaves it. The player's drag (the left button
// held from its start to its end, the cursor moved between) and double-click on it are calls here;
// each sends its owner's callback (OnDragStartedCb, OnDragMovedCb with the cursor's move,
// OnDragCompletedCb, OnDoubleClickCb), as the prefab would have it.
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class AgeControlDragArea : AgeComponent {
		public GameObject OnMouseEnterObject { get; set; }

		public string OnMouseEnterMethod { get; set; }

		public GameObject OnMouseLeaveObject { get; set; }

		public string OnMouseLeaveMethod { get; set; }

		/// <summary>Whether a drag may start from it.</summary>
		public bool UseDragStarted { get; set; } = true;

		/// <summary>The object whose callbacks it sends: the item that it belongs to, or its own.</summary>
		public GameObject Owner { get; set; }

		/// <summary>The player's press on a shown, enabled area, from which a drag may start.</summary>
		public bool StartDrag() {
			if (!this.AgeTransform.VisibleInHierarchy || !this.AgeTransform.EnableInHierarchy || !this.UseDragStarted) {
				return false;
			}
			UnityEngine.Input.HeldMouseButtons.Add(0);
			(this.Owner ?? this.gameObject).SendMessage("OnDragStartedCb", this.gameObject);
			return true;
		}

		/// <summary>The cursor moves to the place, with the button held.</summary>
		public void MoveDrag(Vector2 cursor) {
			Vector2 offset = cursor - AgeManager.Instance.Cursor;
			AgeManager.Instance.Cursor = cursor;
			(this.Owner ?? this.gameObject).SendMessage("OnDragMovedCb", offset);
		}

		/// <summary>The button is let go.</summary>
		public void CompleteDrag() {
			UnityEngine.Input.HeldMouseButtons.Remove(0);
			(this.Owner ?? this.gameObject).SendMessage("OnDragCompletedCb", this.gameObject);
		}

		public bool DoubleClick() {
			if (!this.AgeTransform.VisibleInHierarchy || !this.AgeTransform.EnableInHierarchy) {
				return false;
			}
			(this.Owner ?? this.gameObject).SendMessage("OnDoubleClickCb", this.gameObject);
			return true;
		}
	}
}
