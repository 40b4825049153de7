// Stand-in for the framework's Session: the session that the game is played in.
namespace Amplitude.Unity.Session {
	public class Session {
		public Session(SessionMode sessionMode) {
			this.SessionMode = sessionMode;
		}

		public SessionMode SessionMode { get; private set; }
	}
}
