// Stand-in for the framework's IVersionProvider: the version of the object being read or written.
namespace Amplitude.Serialization {
	public interface IVersionProvider {
		uint GetVersionNumber();
	}
}
