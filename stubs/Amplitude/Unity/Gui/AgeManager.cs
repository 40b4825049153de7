// Stand-in for the GUI framework's AgeManager: the GUI's manager, with the cursor's place on the
// screen. There is no mouse: the cursor stays where the host puts it.
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class AgeManager {
		public static AgeManager Instance { get; } = new AgeManager();

		public Vector2 Cursor { get; set; }
	}
}
