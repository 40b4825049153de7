// Stand-in for the framework's Amplitude.Collections.Pair: two values.
namespace Amplitude.Collections {
	public class Pair<T1, T2> {
		public T1 First { get; set; }

		public T2 Second { get; set; }
	}
}
