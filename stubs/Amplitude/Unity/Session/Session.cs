// Stand-in for the framework's Session: the session that the game is played in. A session on this
// machine alone has no other player: its lobby data are those that it is given, and any other
// datum is the caller's default.
using System;
using System.Collections.Generic;

namespace Amplitude.Unity.Session {
	public class Session {
		private readonly Dictionary<StaticString, object> lobbyData = new Dictionary<StaticString, object>();

		public Session(SessionMode sessionMode) {
			this.SessionMode = sessionMode;
		}

		public SessionMode SessionMode { get; private set; }

		public T GetLobbyData<T>(StaticString key, T defaultValue) {
			object value;
			return this.lobbyData.TryGetValue(key, out value) ? (T)Convert.ChangeType(value, typeof(T)) : defaultValue;
		}

		public object GetLobbyData(StaticString key) {
			return this.GetLobbyData<object>(key, null);
		}

		public void SetLobbyData(StaticString key, object value) {
			this.lobbyData[key] = value;
		}
	}
}
