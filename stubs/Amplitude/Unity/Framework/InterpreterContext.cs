// Stand-in for the framework's InterpreterContext: the objects that an interpreted expression
// reads, each registered under a key.
using System.Collections.Generic;

namespace Amplitude.Unity.Framework {
	public class InterpreterContext {
		/// <summary>The key of the object that an expression is read about.</summary>
		public static readonly StaticString ContextName = "Context";

		private readonly Dictionary<StaticString, object> registered = new Dictionary<StaticString, object>();

		public void Register(StaticString key, object value) {
			this.registered[key] = value;
		}

		public void Unregister(StaticString key) {
			this.registered.Remove(key);
		}

		public void Clear() {
			this.registered.Clear();
		}

		public bool TryGetValue(StaticString key, out object value) {
			return this.registered.TryGetValue(key, out value);
		}
	}
}
