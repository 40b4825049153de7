// Stand-in for the framework's LobbyData: the keys of a session's lobby data.
namespace Amplitude.Unity.Session {
	public static class LobbyData {
		public static class GameSettings {
			public static readonly StaticString AllowSpaceBattleRewatch = "AllowSpaceBattleRewatch";
		}
	}
}
