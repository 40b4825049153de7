// Stand-in for the framework's ISessionService: holds the open session, and tells when it opens
// or closes.
using System;

namespace Amplitude.Unity.Session {
	public interface ISessionService {
		event EventHandler<SessionChangeEventArgs> SessionChange;

		Session Session { get; }
	}
}
