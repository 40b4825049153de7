// Stand-in for the framework's UnityCoroutine: starts a routine as a coroutine of its owner, and
// hands an exception that the routine throws to the callback, which ends it.
using System;
using System.Collections;
using UnityEngine;

namespace Amplitude.Unity {
	public static class UnityCoroutine {
		public static UnityEngine.Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, Action<Exception> exceptionCallback) {
			return owner.StartCoroutine(UnityCoroutine.Guard(routine, exceptionCallback));
		}

		private static IEnumerator Guard(IEnumerator routine, Action<Exception> exceptionCallback) {
			while (true) {
				bool next;
				try {
					next = routine.MoveNext();
				} catch (Exception exception) {
					exceptionCallback(exception);
					next = false;
				}
				if (!next) {
					yield break;
				}
				yield return routine.Current;
			}
		}
	}
}
