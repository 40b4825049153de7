// Stand-in for the GUI framework's GuiBehaviour: the base of the GUI's components, on a game object
// with its layout node.
using UnityEngine;

namespace Amplitude.Unity.Gui {
	[RequireComponent(typeof(AgeTransform))]
	public class GuiBehaviour : MonoBehaviour {
		public AgeTransform AgeTransform {
			get { return this.GetComponent<AgeTransform>(); }
		}
	}
}
