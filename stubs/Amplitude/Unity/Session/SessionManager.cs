// Stand-in for the framework's session manager: there is no network here, so a session is opened
// on this machine alone, until it is closed.
using System.Collections;
using Amplitude.Unity.Framework;

namespace Amplitude.Unity.Session {
	public class SessionManager : Manager, ISessionService {
		public Session Session { get; private set; }

		public override IEnumerator BindServices() {
			yield return base.BindServices();
			Services.AddService<ISessionService>(this);
		}

		public void OpenSession(SessionMode sessionMode) {
			this.Session = new Session(sessionMode);
		}

		public void CloseSession() {
			this.Session = null;
		}

		protected override void Releasing() {
			this.Session = null;
			Services.RemoveService<ISessionService>();
			base.Releasing();
		}
	}
}
