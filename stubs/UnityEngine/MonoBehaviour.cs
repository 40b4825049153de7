// Stand-in for the engine's UnityEngine.MonoBehaviour: a script component whose coroutines the
// engine loop (EngineLoop) steps once a frame, until they end or are stopped.
using System.Collections;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool Started { get; set; }

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine coroutine = new Coroutine(this, routine);
			coroutine.Step();
			if (!coroutine.IsDone) {
				EngineLoop.Coroutines.Add(coroutine);
			}
			return coroutine;
		}

		public void StopCoroutine(Coroutine coroutine) {
			coroutine.Stop();
		}
	}
}
