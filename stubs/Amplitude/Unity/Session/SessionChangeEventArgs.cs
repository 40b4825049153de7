// Stand-in for the framework's SessionChangeEventArgs: the session service has opened or closed its
// session.
using System;

namespace Amplitude.Unity.Session {
	public class SessionChangeEventArgs : EventArgs {
	}
}
