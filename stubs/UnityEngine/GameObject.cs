// Stand-in for the engine's UnityEngine.GameObject: holds its components; AddComponent adds the
// components that RequireComponent names, then calls the new component's Awake. SendMessage calls
// the named method of its components.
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
			return this.AddComponent(type, null);
		}

		/// <summary>As AddComponent, with the component prepared before its Awake.</summary>
		internal Component AddComponent(Type type, Action<Component> prepare) {
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (this.GetComponent(require.Type) == null) {
					this.AddComponent(require.Type);
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			this.Components.Add(component);
			if (prepare != null) {
				prepare(component);
			}
			EngineLoop.SendMessage(component, "Awake");
			return component;
		}

		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>();
			foreach (Component component in this.Components) {
				if (component is T) {
					found.Add((T)(object)component);
				}
			}
			for (int index = 0; index < this.transform.childCount; index++) {
				found.AddRange(this.transform.GetChild(index).gameObject.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName) {
			this.SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value) {
			foreach (Component component in this.Components.ToArray()) {
				EngineLoop.SendMessage(component, methodName, value);
			}
		}

		public T GetComponent<T>() {
			return (T)(object)this.GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			Component component = this.Components.Find(type.IsInstanceOfType);
			return component ?? (this.ComponentProvider != null ? this.ComponentProvider(type) : null);
		}

		/// <summary>What gives a placeholder object the components that it is asked for and lacks.</summary>
		internal Func<Type, Component> ComponentProvider { get; set; }
	}
}
