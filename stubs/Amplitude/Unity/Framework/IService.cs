// Stand-in for the framework's IService: marks a class that is published as a service.
namespace Amplitude.Unity.Framework {
	public interface IService {
	}
}
