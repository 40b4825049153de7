// Stand-in for the engine's UnityEngine.Component: a part that a GameObject holds.
namespace UnityEngine {
	public class Component : Object {
		/// <summary>
		/// Unity's Component.gameObject is read-only, while this stub lets code in the same
		/// assembly set it.
		/// </summary>
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return this.gameObject.transform; }
		}

		public T GetComponent<T>() {
			return this.gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() {
			return this.gameObject.GetComponentsInChildren<T>();
		}

		public T GetComponentInChildren<T>() {
			T[] components = this.gameObject.GetComponentsInChildren<T>();
			return components.Length > 0 ? components[0] : default(T);
		}

		public void SendMessage(string methodName, object value) {
			this.gameObject.SendMessage(methodName, value);
		}
	}
}
