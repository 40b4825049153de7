// Stand-in for the framework's IServiceContainer: where an ancillary publishes its services.
namespace Amplitude.Unity.Framework {
	public interface IServiceContainer {
		void AddService<T>(T service) where T : class;

		void RemoveService<T>() where T : class;
	}
}
