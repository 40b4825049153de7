// Stand-in for the framework's IAttributesSerializer: writes the value given, or returns the one
// read.
namespace Amplitude.Serialization {
	public interface IAttributesSerializer {
		Serializer.SerializationMode Mode { get; }

		T SerializeAttribute<T>(string name, T value);
	}
}
