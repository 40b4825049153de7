// Stand-in for the framework's InputAction: the names of the player's input actions.
namespace Amplitude.Unity.Gui {
	public static class InputAction {
		public static readonly StaticString RightClick = "RightClick";
		public static readonly StaticString Exit = "Exit";
		public static readonly StaticString Up = "Up";
		public static readonly StaticString Down = "Down";
		public static readonly StaticString EndTurn = "EndTurn";
	}
}
