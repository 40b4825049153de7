// Stand-in for the framework's IDumpable: an object whose state the framework's debug tools can
// dump; none of them is in this code, so it asks for nothing.
namespace Amplitude {
	public interface IDumpable {
	}
}
