// Stand-in for the GUI framework's AgeControlButton: a button that, when the player activates it,
// sends its method to its object.
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class AgeControlButton : AgeComponent {
		public GameObject OnActivateObject { get; set; }

		public string OnActivateMethod { get; set; }

		public bool Visible {
			get { return this.AgeTransform.Visible; }
			set { this.AgeTransform.Visible = value; }
		}

		public bool Enable {
			get { return this.AgeTransform.Enable; }
			set { this.AgeTransform.Enable = value; }
		}

		/// <summary>There is no mouse: the button has no hover or press to forget.</summary>
		public void OnResetInteraction() {
		}

		/// <summary>The player's click: it reaches the method only on a shown, enabled button.</summary>
		public bool Activate() {
			if (!this.AgeTransform.VisibleInHierarchy || !this.AgeTransform.EnableInHierarchy || this.OnActivateObject == null) {
				return false;
			}
			this.OnActivateObject.SendMessage(this.OnActivateMethod, this.gameObject);
			return true;
		}
	}
}
