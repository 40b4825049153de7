// Stand-in for the framework's Coroutine: runs an enumerator of the game's outside the engine's
// frames, entering the enumerators that it yields, to its end when asked, or step by step, each
// step ending where the enumerator yields anything else; an exception that it throws goes to the
// handler given, if any, and ends it. WaitForSeconds waits for that much of the game's time, a
// frame lasting Time.deltaTime.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Amplitude {
	public class Coroutine {
		private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		private readonly Action<Exception> exceptionHandler;

		private Coroutine(IEnumerator routine, Action<Exception> exceptionHandler) {
			this.stack.Push(routine);
			this.exceptionHandler = exceptionHandler;
		}

		/// <summary>What the last step ended on.</summary>
		public object Current { get; private set; }

		public static Coroutine StartCoroutine(IEnumerator routine, Action<Exception> exceptionHandler) {
			return new Coroutine(routine, exceptionHandler);
		}

		public static IEnumerator WaitForSeconds(float seconds) {
			for (float waited = 0f; waited < seconds; waited += UnityEngine.Time.deltaTime) {
				yield return null;
			}
		}

		public void RunUntilIsFinished() {
			while (this.Step()) {
			}
		}

		/// <summary>Runs until the enumerator yields what is not an enumerator; false once it has ended.</summary>
		public bool Step() {
			try {
				while (this.stack.Count > 0) {
					IEnumerator top = this.stack.Peek();
					if (!top.MoveNext()) {
						this.stack.Pop();
					} else if (top.Current is IEnumerator) {
						this.stack.Push((IEnumerator)top.Current);
					} else {
						this.Current = top.Current;
						return true;
					}
				}
			} catch (Exception exception) when (this.exceptionHandler != null) {
				this.stack.Clear();
				this.exceptionHandler(exception);
			}
			return false;
		}
	}
}
