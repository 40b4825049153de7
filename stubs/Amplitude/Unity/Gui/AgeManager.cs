// Stand-in for the GUI framework's AgeManager: where the cursor is on the screen; there is no
// mouse, so it stays at the screen's origin unless the player's drag or the caller moves it.
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class AgeManager {
		public static readonly AgeManager Instance = new AgeManager();

		public Vector2 Cursor { get; set; }
	}
}
