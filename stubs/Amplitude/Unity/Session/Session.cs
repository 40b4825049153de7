// Stand-in for the framework's Session: the session that the game is played in, with its game
// client (the game's) and its lobby data; a lobby datum that is not set is the caller's default. A
// session is opened on this machine alone: it hosts it, and its lobby has the one slot of the local
// player.
using System;
using System.Collections.Generic;

namespace Amplitude.Unity.Session {
	public class Session {
		private readonly Dictionary<StaticString, object> lobbyData = new Dictionary<StaticString, object>();

		public Session(SessionMode sessionMode) {
			this.SessionMode = sessionMode;
		}

		public SessionMode SessionMode { get; private set; }

		public bool IsHosting {
			get { return true; }
		}

		public object GameClient { get; set; }

		public LobbySlot LocalPlayerLobbySlot { get; private set; } = new LobbySlot();

		public T GetLobbyData<T>(StaticString key, T defaultValue = default(T)) {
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
