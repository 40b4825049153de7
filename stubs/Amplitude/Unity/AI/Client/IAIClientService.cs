// Stand-in for the framework's IAIClientService: the client that plays the AI players, and its
// changes of state.
using System;

namespace Amplitude.Unity.AI.Client {
	public interface IAIClientService {
		event EventHandler<AIClientStateChangedEventArgs> CurrentClientStateChanged;
	}
}
