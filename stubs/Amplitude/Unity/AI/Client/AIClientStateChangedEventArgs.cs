// Stand-in for the framework's AIClientStateChangedEventArgs: the state that the AI client entered.
using System;

namespace Amplitude.Unity.AI.Client {
	public class AIClientStateChangedEventArgs : EventArgs {
		public AIClientStateChangedEventArgs(AIClientState newState) {
			this.NewState = newState;
		}

		public AIClientState NewState { get; private set; }
	}
}
