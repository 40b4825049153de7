// Stand-in for the framework's PostOrderResponse: what became of a posted order.
namespace Amplitude.Unity.Game {
	public enum PostOrderResponse {
		Processed,
		Failed,
	}
}
