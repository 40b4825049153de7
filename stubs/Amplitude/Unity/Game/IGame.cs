// Stand-in for the framework's IGame: a game that the game service holds.
namespace Amplitude.Unity.Game {
	public interface IGame {
	}
}
