// Stand-in for the framework's IElementsSerializer: writes the value given, or returns the one
// read.
using System.Collections.Generic;

namespace Amplitude.Serialization {
	public interface IElementsSerializer {
		Serializer.SerializationMode Mode { get; }

		T SerializeElement<T>(string name, T value);

		T SerializeElement<T>(string name, T value, SerializationOption option);

		Dictionary<TKey, TValue> SerializeElement<TKey, TValue>(string name, Dictionary<TKey, TValue> value);

		List<T> SerializeElement<T>(string name, List<T> value);

		List<T> SerializeElement<T>(string name, List<T> value, string itemName);

		void Skip(string name);
	}
}
