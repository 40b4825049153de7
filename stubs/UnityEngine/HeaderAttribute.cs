// Stand-in for the engine's UnityEngine.HeaderAttribute: a heading over serialized fields in the
// engine's editor.
using System;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) {
		}
	}
}
