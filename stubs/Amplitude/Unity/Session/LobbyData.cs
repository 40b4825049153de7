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

		/// <summary>The galaxy's settings, by the names of their world setting definitions.</summary>
		public static class WorldSettings {
			public static readonly StaticString GalaxySize = "GalaxySize";

			public static readonly StaticString GalaxyShape = "GalaxyShape";

			public static readonly StaticString GalaxyDensity = "GalaxyDensity";
		}
	}
}
