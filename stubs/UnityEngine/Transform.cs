// Stand-in for the engine's UnityEngine.Transform: keeps the position, facing, rotation and scale it
// is given, and its place in the hierarchy of transforms.
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		private readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Vector3 position { get; set; }

		public Vector3 forward { get; set; } = new Vector3(0f, 0f, 1f);

		public Quaternion rotation { get; set; } = Quaternion.identity;

		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

		public Transform parent {
			get { return this.parentTransform; }
			set {
				if (this.parentTransform != null) {
					this.parentTransform.children.Remove(this);
				}
				this.parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				}
			}
		}

		public int childCount {
			get { return this.children.Count; }
		}

		public Transform GetChild(int index) {
			return this.children[index];
		}
	}
}
