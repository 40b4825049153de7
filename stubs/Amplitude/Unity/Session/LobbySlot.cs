// Stand-in for the framework's LobbySlot: a player's place in the session's lobby, with the overtime
// left to that player (in seconds) in a game whose lobby sets overtime.
namespace Amplitude.Unity.Session {
	public class LobbySlot {
		public double OvertimeGameTimer { get; set; }
	}
}
