// Stand-in for the test automation framework's Steam networking manager, the base of the game's
// own: it would carry the session's messages between players through Steam; Steam is not running
// here, so no message is carried.
using Amplitude.Unity.Framework;

namespace Cyrotor.Unity.Steam {
	public abstract class SteamNetworkingManager : Manager {
	}
}
