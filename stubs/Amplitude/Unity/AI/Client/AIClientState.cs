// Stand-in for the framework's AIClientState: what the AI client does.
namespace Amplitude.Unity.AI.Client {
	public enum AIClientState {
		Processing,
		Sleeping,
	}
}
