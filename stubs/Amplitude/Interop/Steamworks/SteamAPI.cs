// Stand-in for the framework's Steamworks SteamAPI: Steam is not running on this machine.
namespace Amplitude.Interop.Steamworks {
	public static class SteamAPI {
		public static bool IsSteamRunning {
			get { return false; }
		}
	}
}
