// Stand-in for the framework's IGameService: holds the current game and tells of its changes.
using System;

namespace Amplitude.Unity.Game {
	public interface IGameService {
		event EventHandler<GameChangeEventArgs> GameChange;

		IGame Game { get; }
	}
}
