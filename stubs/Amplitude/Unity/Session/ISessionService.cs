// Stand-in for the framework's ISessionService: holds the open session.
namespace Amplitude.Unity.Session {
	public interface ISessionService {
		Session Session { get; }
	}
}
