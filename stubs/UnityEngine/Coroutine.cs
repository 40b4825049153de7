// Stand-in for the engine's UnityEngine.Coroutine: runs an IEnumerator, entering the enumerators
// it yields and waiting for the coroutines it yields; anything else it yields waits a frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class Coroutine {
		private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		private Coroutine waitedFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.Owner = owner;
			this.stack.Push(routine);
		}

		internal MonoBehaviour Owner { get; private set; }

		internal bool IsDone {
			get { return this.stack.Count == 0; }
		}

		internal void Stop() {
			this.stack.Clear();
		}

		internal void Step() {
			while (this.stack.Count > 0) {
				if (this.waitedFor != null && !this.waitedFor.IsDone) {
					return;
				}
				this.waitedFor = null;
				IEnumerator top = this.stack.Peek();
				if (!top.MoveNext()) {
					this.stack.Pop();
					continue;
				}
				if (top.Current is IEnumerator) {
					this.stack.Push((IEnumerator)top.Current);
				} else if (top.Current is Coroutine) {
					this.waitedFor = (Coroutine)top.Current;
				} else {
					return;
				}
			}
		}
	}
}
