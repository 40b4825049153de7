// Stand-in for the framework's IDatabase<T>: the elements of a datatable, by name.
namespace Amplitude.Unity.Framework {
	public interface IDatabase<T> {
		bool ContainsKey(StaticString key);

		void Add(T element);

		void Touch(T element);

		T GetValue(StaticString key);

		T[] GetValues();
	}
}
