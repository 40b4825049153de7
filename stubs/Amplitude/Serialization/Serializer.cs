// Stand-in for the framework's Serializer: the base of the serializers, reading or writing; disposing
// of one ends its stream's use.
using System;
using System.Collections.Generic;

namespace Amplitude.Serialization {
	public abstract class Serializer : IAttributesSerializer, IElementsSerializer, IDisposable {
		protected Serializer(SerializationMode mode) {
			this.Mode = mode;
		}

		public enum SerializationMode {
			Read,
			Write,
		}

		public SerializationMode Mode { get; private set; }

		public abstract T SerializeAttribute<T>(string name, T value);

		public abstract T SerializeElement<T>(string name, T value);

		public abstract void Dispose();

		public T SerializeElement<T>(string name, T value, SerializationOption option) {
			return this.SerializeElement<T>(name, value);
		}

		public Dictionary<TKey, TValue> SerializeElement<TKey, TValue>(string name, Dictionary<TKey, TValue> value) {
			return this.SerializeElement<Dictionary<TKey, TValue>>(name, value);
		}

		public List<T> SerializeElement<T>(string name, List<T> value) {
			return this.SerializeElement<List<T>>(name, value);
		}

		public List<T> SerializeElement<T>(string name, List<T> value, string itemName) {
			return this.SerializeElement<List<T>>(name, value);
		}

		/// <summary>Steps over an element that a former version wrote and this one does not.</summary>
		public virtual void Skip(string name) {
		}
	}
}
