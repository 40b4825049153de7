// Stand-in for the framework's Order: a change to the game that a player asks the game server for,
// for the empire of its index (or for none, at -1).
namespace Amplitude.Unity.Game.Orders {
	public abstract class Order {
		public int EmpireIndex { get; protected set; } = -1;

		public override string ToString() {
			return this.GetType().Name;
		}
	}
}
