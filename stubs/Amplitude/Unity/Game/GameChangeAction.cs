// Stand-in for the framework's GameChangeAction.
namespace Amplitude.Unity.Game {
	public enum GameChangeAction {
		Launch,
		Load,
		Save,
		Releasing,
	}
}
