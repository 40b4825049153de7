// Stand-in for the GUI framework's AgeControlToggle: a switch that, when the player switches it,
// changes state and sends its method to its object.
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class AgeControlToggle : AgeComponent {
		public GameObject OnSwitchObject { get; set; }

		public string OnSwitchMethod { get; set; }

		public bool State { get; set; }

		public bool Enable {
			get { return this.AgeTransform.Enable; }
			set { this.AgeTransform.Enable = value; }
		}

		public bool Visible {
			get { return this.AgeTransform.Visible; }
			set { this.AgeTransform.Visible = value; }
		}

		/// <summary>The player's click: it reaches the method only on a shown, enabled toggle.</summary>
		public bool Switch() {
			if (!this.AgeTransform.VisibleInHierarchy || !this.AgeTransform.EnableInHierarchy || this.OnSwitchObject == null) {
				return false;
			}
			this.State = !this.State;
			this.OnSwitchObject.SendMessage(this.OnSwitchMethod, this.gameObject);
			return true;
		}
	}
}
