// Stand-in for the GUI framework's AgeModifierSet: the animations of a GUI element. Nothing is
// drawn: a set runs from its start until it is reset, as a looping animation would; a set that its
// prefab would have given holds one blank modifier. Animating a control's property to a value sets
// it at once.
using System.Collections.Generic;
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class AgeModifierSet : MonoBehaviour {
		public AgeModifierItem[] ModifierItems { get; private set; } = { new AgeModifierItem() };

		/// <summary>Whether its modifiers were started and not reset since.</summary>
		public bool ModifiersRunning { get; private set; }

		public void StartModifiers(bool forward) {
			this.ModifiersRunning = true;
		}

		public void ResetModifiers(bool toStart, bool applyValues) {
			this.ModifiersRunning = false;
		}

		/// <summary>The item that animates the property of the control of this object whose class is named.</summary>
		public AgeModifierItem GetModifierItem(string componentName, string propertyName) {
			AgeModifierItem item = System.Array.Find(this.ModifierItems, candidate => candidate.ComponentName == componentName && candidate.PropertyName == propertyName);
			if (item == null) {
				// The prefab would have held it.
				item = new AgeModifierItem { ComponentName = componentName, PropertyName = propertyName };
				this.ModifierItems = new List<AgeModifierItem>(this.ModifierItems) { item }.ToArray();
			}
			return item;
		}

		/// <summary>
		/// Sets the property of the control of this object whose class is named, or else of the object
		/// that the set was made for.
		/// </summary>
		public void AnimateTo(string componentName, string propertyName, object value) {
			Component component = this.gameObject.Components.Find(candidate => candidate.GetType().Name == componentName) ?? this.transform.parent.gameObject.Components.Find(candidate => candidate.GetType().Name == componentName);
			component.GetType().GetProperty(propertyName).SetValue(component, value);
		}
	}
}
