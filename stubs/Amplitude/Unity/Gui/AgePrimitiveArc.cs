// Stand-in for the GUI framework's AgePrimitiveArc: an arc of a circle between two angles (in
// degrees); nothing is drawn.
namespace Amplitude.Unity.Gui {
	public class AgePrimitiveArc : AgePrimitive {
		public float MinAngle { get; set; }

		public float MaxAngle { get; set; }
	}
}
