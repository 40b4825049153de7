// Stand-in for the engine's UnityEngine.RequireComponent: GameObject.AddComponent adds the
// component it names first.
using System;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public RequireComponent(Type type) {
			this.Type = type;
		}

		public Type Type { get; private set; }
	}
}
