// Stand-in for the GUI framework's AgeModifierSet: the animations of a GUI element. Nothing is
// drawn, so a set plays to its end (or back to its start) at once; a set that its prefab would
// have given holds one blank modifier.
using System.Collections.Generic;
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class AgeModifierSet : MonoBehaviour {
		public List<AgeModifierItem> ModifierItems { get; private set; } = new List<AgeModifierItem> { new AgeModifierItem() };

		/// <summary>Whether the set last played forward, to its end.</summary>
		public bool AtEnd { get; private set; }

		public void Play(bool forward) {
			this.AtEnd = forward;
		}
	}
}
