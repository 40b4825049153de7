// Stand-in for the GUI framework's AgePrimitive: the base of the drawn controls, with their tint;
// their visibility is their layout node's.
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public abstract class AgePrimitive : AgeComponent {
		public Color TintColor { get; set; } = Color.white;

		public AgeModifierSet AgeModifierSet {
			get { return this.AgeTransform.AgeFirstModifierSet; }
		}

		public bool Visible {
			get { return this.AgeTransform.Visible; }
			set { this.AgeTransform.Visible = value; }
		}
	}
}
