// Stand-in for the framework's SerializationVersion: the version that a class writes.
using System;

namespace Amplitude.Serialization {
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class SerializationVersionAttribute : Attribute {
		public SerializationVersionAttribute(int version) {
			this.Version = version;
		}

		public SerializationVersionAttribute(uint version) : this((int)version) {
		}

		public int Version { get; private set; }
	}
}
