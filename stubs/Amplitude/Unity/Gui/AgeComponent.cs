// Stand-in for the base of the GUI framework's controls: a component that has the layout node
// (AgeTransform) of its game object.
using UnityEngine;

namespace Amplitude.Unity.Gui {
	[RequireComponent(typeof(AgeTransform))]
	public abstract class AgeComponent : MonoBehaviour {
		public AgeTransform AgeTransform {
			get { return this.GetComponent<AgeTransform>(); }
		}
	}
}
