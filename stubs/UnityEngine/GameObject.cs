// Stand-in for the engine's UnityEngine.GameObject: holds its components; AddComponent adds the
// components that RequireComponent names, then calls the new component's Awake.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class GameObject : Object {
		internal static readonly List<GameObject> All = new List<GameObject>();

		internal readonly List<Component> Components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			this.transform = new Transform();
			this.transform.gameObject = this;
			GameObject.All.Add(this);
		}

		public string name { get; set; }

		public Transform transform { get; private set; }

		public T AddComponent<T>() where T : Component {
			return (T)this.AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (this.GetComponent(require.Type) == null) {
					this.AddComponent(require.Type);
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			this.Components.Add(component);
			EngineLoop.SendMessage(component, "Awake");
			return component;
		}

		public T GetComponent<T>() {
			return (T)(object)this.GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			return this.Components.Find(type.IsInstanceOfType);
		}
	}
}
