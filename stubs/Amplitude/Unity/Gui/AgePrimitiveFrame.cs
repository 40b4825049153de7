// Stand-in for the GUI framework's AgePrimitiveFrame: a dashed frame, with the speed at which its
// dashes run; nothing is drawn.
namespace Amplitude.Unity.Gui {
	public class AgePrimitiveFrame : AgePrimitive {
		public float DashSpeed { get; set; }
	}
}
