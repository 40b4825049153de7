// Stand-in for the engine's UnityEngine.HideInInspector: keeps a serialized field out of the
// engine's editor.
using System;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}
}
