// Stand-in for the framework's list extensions: the shuffle, handed on to System.Random's.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Amplitude.Extensions {
	public static class ListExtensions {
		public static void Shuffle<T>(this List<T> list, System.Random random) {
			random.Shuffle(CollectionsMarshal.AsSpan(list));
		}
	}
}
