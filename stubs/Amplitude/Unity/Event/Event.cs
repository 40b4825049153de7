// Stand-in for the framework's Event: something that happened in the game, which the event service
// tells its listeners of.
namespace Amplitude.Unity.Event {
	public abstract class Event {
		public override string ToString() {
			return this.GetType().Name;
		}
	}
}
