// Stand-in for the framework's Coroutine: runs an enumerator of the game's outside the engine's
// frames, entering the enumerators that it yields, to its end when asked; an exception that it
// throws goes to the handler given, if any, and ends it. A wait of some seconds lasts a frame, as
// the engine's does, since the frame loop keeps no clock.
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

		public static object WaitForSeconds(float seconds) {
			return new UnityEngine.WaitForSeconds(seconds);
		}

		public static Coroutine StartCoroutine(IEnumerator routine, Action<Exception> exceptionHandler) {
			return new Coroutine(routine, exceptionHandler);
		}

		public void RunUntilIsFinished() {
			try {
				while (this.stack.Count > 0) {
					IEnumerator top = this.stack.Peek();
					if (!top.MoveNext()) {
						this.stack.Pop();
					} else if (top.Current is IEnumerator) {
						this.stack.Push((IEnumerator)top.Current);
					}
				}
			} catch (Exception exception) when (this.exceptionHandler != null) {
				this.stack.Clear();
				this.exceptionHandler(exception);
			}
		}
	}
}
