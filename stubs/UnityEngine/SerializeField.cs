// Stand-in for the engine's UnityEngine.SerializeField: marks a field that the engine's scene
// sets.
using System;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}
}
