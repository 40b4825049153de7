// Stand-in for the framework's Amplitude.StaticString: an immutable name, compared by its text,
// that converts to and from a string.
namespace Amplitude {
	public sealed class StaticString {
		public static readonly StaticString Empty = new StaticString(string.Empty);

		private readonly string value;

		public StaticString(string value) {
			this.value = value ?? string.Empty;
		}

		public static implicit operator StaticString(string value) {
			return value == null ? null : new StaticString(value);
		}

		public static implicit operator string(StaticString staticString) {
			return object.ReferenceEquals(staticString, null) ? null : staticString.value;
		}

		public static bool IsNullOrEmpty(StaticString staticString) {
			return object.ReferenceEquals(staticString, null) || staticString.value.Length == 0;
		}

		public static bool operator ==(StaticString left, StaticString right) {
			return object.Equals(left, right);
		}

		public static bool operator !=(StaticString left, StaticString right) {
			return !object.Equals(left, right);
		}

		public override bool Equals(object other) {
			StaticString staticString = other as StaticString;
			return !object.ReferenceEquals(staticString, null) && staticString.value == this.value;
		}

		public override int GetHashCode() {
			return this.value.GetHashCode();
		}

		public override string ToString() {
			return this.value;
		}
	}
}
