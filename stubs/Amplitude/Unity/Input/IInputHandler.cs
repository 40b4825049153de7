// Stand-in for the framework's IInputHandler: what handles an input action of the player.
namespace Amplitude.Unity.Input {
	public interface IInputHandler {
		bool HandleInput(StaticString inputAction);
	}
}
