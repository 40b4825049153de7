// Stand-in for the framework's SimulationObject: a node of the simulation tree. It keeps the base
// values of its properties, its descriptors and its children. Refresh recomputes the values: each
// property starts from its base value, then the modifiers of the descriptors that reach it apply in
// order (its own descriptors, those of its ancestors whose path leads to it, and those of its
// children whose path leads to their parent). It saves its base values and descriptors' names.
using System.Collections.Generic;
using System.Linq;
using Amplitude.Serialization;
using Amplitude.Unity.Framework;

namespace Amplitude.Unity.Simulation {
	public class SimulationObject {
		private readonly Dictionary<StaticString, SimulationProperty> properties = new Dictionary<StaticString, SimulationProperty>();
		private readonly List<SimulationDescriptor> descriptors = new List<SimulationDescriptor>();
		private readonly List<SimulationObject> children = new List<SimulationObject>();

		public SimulationObject(StaticString name) {
			this.Name = name;
			this.Tags = new Tags();
			this.Properties = new PropertyCollection(this);
		}

		public StaticString Name { get; internal set; }

		public SimulationObject Parent { get; private set; }

		public Tags Tags { get; private set; }

		public PropertyCollection Properties { get; private set; }

		public IList<SimulationDescriptor> DescriptorHolders {
			get { return this.descriptors.AsReadOnly(); }
		}

		public IList<SimulationObject> Children {
			get { return this.children.AsReadOnly(); }
		}

		public bool HasProperty(StaticString name) {
			return this.properties.ContainsKey(name);
		}

		public float GetPropertyValue(StaticString name) {
			SimulationProperty property;
			return this.properties.TryGetValue(name, out property) ? property.Value : 0f;
		}

		public float GetPropertyBaseValue(StaticString name) {
			SimulationProperty property;
			return this.properties.TryGetValue(name, out property) ? property.BaseValue : 0f;
		}

		public void SetPropertyBaseValue(StaticString name, float value) {
			SimulationProperty property;
			if (!this.properties.TryGetValue(name, out property)) {
				property = new SimulationProperty(name);
				this.properties.Add(name, property);
			}
			property.BaseValue = value;
			property.Value = value;
		}

		public void AddDescriptor(SimulationDescriptor descriptor) {
			this.descriptors.Add(descriptor);
			this.Tags.Add(descriptor.Name);
		}

		public void RemoveDescriptor(SimulationDescriptor descriptor) {
			if (this.descriptors.Remove(descriptor) && !this.descriptors.Any(held => held.Name == descriptor.Name)) {
				this.Tags.Remove(descriptor.Name);
			}
		}

		public void AddChild(SimulationObject child) {
			if (child.Parent != null) {
				child.Parent.RemoveChild(child);
			}
			child.Parent = this;
			this.children.Add(child);
		}

		public void RemoveChild(SimulationObject child) {
			if (this.children.Remove(child)) {
				child.Parent = null;
			}
		}

		/// <summary>Takes the base values and the descriptors of another object.</summary>
		public void Copy(SimulationObject other) {
			foreach (SimulationProperty property in other.properties.Values) {
				this.SetPropertyBaseValue(property.Name, property.BaseValue);
			}
			foreach (SimulationDescriptor descriptor in other.descriptors) {
				this.AddDescriptor(descriptor);
			}
			this.Refresh();
		}

		/// <summary>
		/// Writes the base values and the descriptors' names, or reads them back: the values are set,
		/// and the descriptors read take the place of those held.
		/// </summary>
		public void Serialize(IElementsSerializer serializer) {
			Dictionary<string, float> baseValues = serializer.SerializeElement<string, float>("Properties", this.properties.Values.ToDictionary(property => (string)property.Name, property => property.BaseValue));
			string[] descriptorNames = serializer.SerializeElement<string[]>("Descriptors", this.descriptors.Select(descriptor => (string)descriptor.Name).ToArray());
			if (serializer.Mode == Serializer.SerializationMode.Read) {
				foreach (KeyValuePair<string, float> baseValue in baseValues) {
					this.SetPropertyBaseValue(baseValue.Key, baseValue.Value);
				}
				foreach (SimulationDescriptor held in this.descriptors.ToArray()) {
					this.RemoveDescriptor(held);
				}
				IDatabase<SimulationDescriptor> database = Databases.GetDatabase<SimulationDescriptor>(false);
				foreach (string descriptorName in descriptorNames) {
					SimulationDescriptor descriptor;
					if (database != null && database.TryGetValue(descriptorName, out descriptor)) {
						this.AddDescriptor(descriptor);
					}
				}
			}
		}

		/// <summary>Recomputes this object and its descendants, then its ancestors.</summary>
		public void Refresh() {
			this.RefreshTree();
			for (SimulationObject ancestor = this.Parent; ancestor != null; ancestor = ancestor.Parent) {
				ancestor.Compute();
			}
		}

		public override string ToString() {
			return this.Name;
		}

		private void RefreshTree() {
			foreach (SimulationObject child in this.children) {
				child.RefreshTree();
			}
			this.Compute();
		}

		private void Compute() {
			foreach (SimulationProperty property in this.properties.Values) {
				property.Value = property.BaseValue;
			}
			foreach (SimulationObject holder in this.Holders()) {
				foreach (SimulationDescriptor descriptor in holder.descriptors) {
					if (descriptor.SimulationModifierDescriptors == null) {
						continue;
					}
					foreach (SimulationModifierDescriptor modifier in descriptor.SimulationModifierDescriptors) {
						if (modifier.Path.IsDestinationValid(holder, this)) {
							this.Apply(modifier, holder);
						}
					}
				}
			}
		}

		// The objects whose descriptors may reach this one: itself, its ancestors and its children.
		private IEnumerable<SimulationObject> Holders() {
			yield return this;
			for (SimulationObject ancestor = this.Parent; ancestor != null; ancestor = ancestor.Parent) {
				yield return ancestor;
			}
			foreach (SimulationObject child in this.children) {
				yield return child;
			}
		}

		private void Apply(SimulationModifierDescriptor modifier, SimulationObject holder) {
			SimulationProperty property;
			if (!this.properties.TryGetValue(modifier.TargetProperty, out property)) {
				property = new SimulationProperty(modifier.TargetProperty);
				this.properties.Add(property.Name, property);
			}
			float value = modifier.GetValue(holder);
			switch (modifier.Operation) {
				case SimulationModifierDescriptor.ModifierOperation.Addition:
					property.Value += value;
					break;
				case SimulationModifierDescriptor.ModifierOperation.Subtraction:
					property.Value -= value;
					break;
				case SimulationModifierDescriptor.ModifierOperation.Multiplication:
					property.Value *= value;
					break;
				case SimulationModifierDescriptor.ModifierOperation.Force:
					property.Value = value;
					break;
			}
		}

		public class PropertyCollection {
			private readonly SimulationObject owner;

			internal PropertyCollection(SimulationObject owner) {
				this.owner = owner;
			}

			public int Count {
				get { return this.owner.properties.Count; }
			}

			public SimulationProperty[] Data {
				get { return this.owner.properties.Values.ToArray(); }
			}
		}
	}
}
