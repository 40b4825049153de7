// Stand-in for the GUI framework's AgeModifierSet: the animations of a GUI element. Nothing is
// drawn, so a set plays to its end (or back to its start) at once; a set that its prefab would
// have given holds one blank modifier. Animating a control's property to a value sets it at once.
using System.Collections.Generic;
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class AgeModifierSet : MonoBehaviour {
		public AgeModifierItem[] ModifierItems { get; private set; } = { new AgeModifierItem() };

		/// <summary>Whether the set last played forward, to its end.</summary>
		public bool AtEnd { get; private set; }

		/// <summary>A set plays at once: it never runs.</summary>
		public bool ModifiersRunning {
			get { return false; }
		}

		public void Play(bool forward) {
			this.AtEnd = forward;
		}

		public void StartModifiers(bool forward) {
			this.Play(forward);
		}

		public void ResetModifiers(bool toStart, bool applyValues) {
			this.Play(!toStart);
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

		/// <summary>Sets the property of the control of this object whose class is named.</summary>
		public void AnimateTo(string componentName, string propertyName, object value) {
			Component component = this.gameObject.Components.Find(candidate => candidate.GetType().Name == componentName);
			component.GetType().GetProperty(propertyName).SetValue(component, value);
		}
	}
}
