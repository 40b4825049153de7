// Stand-in for the framework's Steamworks SteamID: a Steam user's 64-bit id.
namespace Amplitude.Interop.Steamworks {
	public struct SteamID {
		public static readonly SteamID Zero = new SteamID(0UL);

		private readonly ulong value;

		public SteamID(ulong value) {
			this.value = value;
		}

		public static bool operator ==(SteamID left, SteamID right) {
			return left.value == right.value;
		}

		public static bool operator !=(SteamID left, SteamID right) {
			return left.value != right.value;
		}

		public override bool Equals(object other) {
			return other is SteamID && (SteamID)other == this;
		}

		public override int GetHashCode() {
			return this.value.GetHashCode();
		}
	}
}
