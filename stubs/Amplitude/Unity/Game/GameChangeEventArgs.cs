// Stand-in for the framework's GameChangeEventArgs.
using System;

namespace Amplitude.Unity.Game {
	public class GameChangeEventArgs : EventArgs {
		public GameChangeEventArgs(GameChangeAction action, IGame game) {
			this.Action = action;
			this.Game = game;
		}

		public GameChangeAction Action { get; private set; }

		public IGame Game { get; private set; }
	}
}
