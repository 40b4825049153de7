// Stand-in for the framework's SerializationOption.
namespace Amplitude.Serialization {
	public enum SerializationOption {
		None,
		Standalone,
		DoNotStoreKeysAsAttribute,
		SerializeType,
	}
}
