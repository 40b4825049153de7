// Stand-in for the framework's Session: the session that the game is played in. A session on this
// machine alone has no lobby: each lobby datum is the caller's default.
namespace Amplitude.Unity.Session {
	public class Session {
		public Session(SessionMode sessionMode) {
			this.SessionMode = sessionMode;
		}

		public SessionMode SessionMode { get; private set; }

		public T GetLobbyData<T>(StaticString key, T defaultValue) {
			return defaultValue;
		}
	}
}
