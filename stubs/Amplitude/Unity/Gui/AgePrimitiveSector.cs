// Stand-in for the GUI framework's AgePrimitiveSector: a ring sector between two radii and two
// angles (in degrees); nothing is drawn.
namespace Amplitude.Unity.Gui {
	public class AgePrimitiveSector : AgePrimitive {
		public float MinRadius { get; set; }

		public float MaxRadius { get; set; }

		public float MinAngle { get; set; }

		public float MaxAngle { get; set; }
	}
}
