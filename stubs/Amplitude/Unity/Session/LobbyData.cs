// Stand-in for the framework's LobbyData: the keys of a session's lobby data.
namespace Amplitude.Unity.Session {
	public static class LobbyData {
		public static readonly StaticString Ready = "Ready";
		public static readonly StaticString GameSyncState = "GameSyncState";

		public static class GameSettings {
			public static readonly StaticString AllowSpaceBattleRewatch = "AllowSpaceBattleRewatch";
			public static readonly StaticString GlobalTimer = "GlobalTimer";
			public static readonly StaticString GlobalTimerDuration = "GlobalTimerDuration";
			public static readonly StaticString OvertimeMode = "OvertimeMode";
		}
	}
}
