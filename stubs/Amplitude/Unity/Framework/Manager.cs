// Stand-in for the framework's Manager: an application component that binds the services it
// needs, waiting for each to be published, and is released when the application ends.
using System;
using System.Collections;
using UnityEngine;

namespace Amplitude.Unity.Framework {
	public abstract class Manager : MonoBehaviour {
		public Error LastError { get; private set; }

		public virtual IEnumerator BindServices() {
			this.SetLastError(Error.None, "Binding services...");
			yield break;
		}

		public void Release() {
			this.Releasing();
		}

		protected IEnumerator BindService<T>(Action<T> action) where T : class {
			while (Services.GetService<T>() == null) {
				yield return null;
			}
			action(Services.GetService<T>());
		}

		protected virtual void Releasing() {
		}

		protected void SetLastError(Error error, string message) {
			this.LastError = error;
			if (error != Error.None) {
				Diagnostics.LogError("[{0}] {1}", this.GetType().Name, message);
			}
		}
	}
}
