// Stand-in for the framework's IDatabase<T>: the elements of a datatable, by name.
using System.Collections.Generic;

namespace Amplitude.Unity.Framework {
	public interface IDatabase<T> : IEnumerable<T> {
		bool ContainsKey(StaticString key);

		void Add(T element);

		void Touch(T element);

		T GetValue(StaticString key);

		bool TryGetValue(StaticString key, out T element);

		T[] GetValues();
	}
}
