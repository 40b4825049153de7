// Stand-in for the framework's session manager: there is no network here, so a session is opened
// on this machine alone, until it is closed.
using System;
using System.Collections;
using Amplitude.Unity.Framework;

namespace Amplitude.Unity.Session {
	public class SessionManager : Manager, ISessionService {
		public event EventHandler<SessionChangeEventArgs> SessionChange;

		public Session Session { get; private set; }

		public override IEnumerator BindServices() {
			yield return base.BindServices();
			Services.AddService<ISessionService>(this);
		}

		public void OpenSession(SessionMode sessionMode) {
			this.Session = new Session(sessionMode);
			this.OnSessionChange();
		}

		public void CloseSession() {
			this.Session = null;
		}

		protected override void Releasing() {
			this.Session = null;
			this.OnSessionChange();
			Services.RemoveService<ISessionService>();
			base.Releasing();
		}

		private void OnSessionChange() {
			if (this.SessionChange != null) {
				this.SessionChange(this, new SessionChangeEventArgs());
			}
		}
	}
}
