// Stand-in for the test automation framework's Steam manager, the base of the game's own: it would
// start Steam's API and serve the Steam client; Steam is not running here, so it serves no user and
// nothing is owned.
using Amplitude.Unity.Framework;

namespace Cyrotor.Unity.Steam {
	public abstract class SteamManager : Manager {
	}
}
