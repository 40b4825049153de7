// Stand-in for the framework's ISerializable: an object that reads and writes its attributes,
// then its elements, through one serializer.
namespace Amplitude.Serialization {
	public interface ISerializable {
		void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider);

		void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider);
	}
}
