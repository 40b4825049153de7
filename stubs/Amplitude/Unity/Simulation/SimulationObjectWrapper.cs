// Stand-in for the framework's SimulationObjectWrapper: the base of the game's objects that live in
// the simulation. It holds a simulation object, changes its values and descriptors, and refreshes
// it, raising Refreshed. It saves its simulation object's name, base values and descriptor names.
using System;
using System.Collections.Generic;
using System.Linq;
using Amplitude.Serialization;

namespace Amplitude.Unity.Simulation {
	public abstract class SimulationObjectWrapper : ISerializable, IDisposable {
		protected bool disposed;

		protected SimulationObjectWrapper(StaticString name) {
			this.SimulationObject = new SimulationObject(name);
		}

		protected SimulationObjectWrapper() : this(StaticString.Empty) {
		}

		public delegate void PropertiesRefreshedEventHandler(object sender);

		public event PropertiesRefreshedEventHandler Refreshed;

		public SimulationObject SimulationObject { get; private set; }

		public bool HasProperty(StaticString name) {
			return this.SimulationObject.HasProperty(name);
		}

		public float GetPropertyValue(StaticString name) {
			return this.SimulationObject.GetPropertyValue(name);
		}

		public float GetPropertyBaseValue(StaticString name) {
			return this.SimulationObject.GetPropertyBaseValue(name);
		}

		public virtual void SetPropertyBaseValue(StaticString name, float value) {
			this.SimulationObject.SetPropertyBaseValue(name, value);
		}

		public IEnumerable<SimulationDescriptor> GetSimulationDescriptors() {
			return this.SimulationObject.DescriptorHolders;
		}

		/// <summary>The name of its first descriptor of the type, or null.</summary>
		public StaticString GetDescriptorNameFromType(StaticString descriptorType) {
			SimulationDescriptor descriptor = this.SimulationObject.DescriptorHolders.FirstOrDefault(held => held.Type == descriptorType);
			return descriptor != null ? descriptor.Name : null;
		}

		public virtual void AddDescriptor(SimulationDescriptor descriptor, bool silent = false) {
			this.SimulationObject.AddDescriptor(descriptor);
		}

		public virtual void RemoveDescriptor(SimulationDescriptor descriptor) {
			this.SimulationObject.RemoveDescriptor(descriptor);
		}

		public virtual void RemoveDescriptorByName(StaticString descriptorName) {
			foreach (SimulationDescriptor descriptor in this.SimulationObject.DescriptorHolders.Where(held => held.Name == descriptorName).ToArray()) {
				this.SimulationObject.RemoveDescriptor(descriptor);
			}
		}

		public void RemoveDescriptorByType(StaticString descriptorType) {
			foreach (SimulationDescriptor descriptor in this.SimulationObject.DescriptorHolders.Where(held => held.Type == descriptorType).ToArray()) {
				this.RemoveDescriptor(descriptor);
			}
		}

		/// <summary>Puts the descriptor in the place of those of its type.</summary>
		public virtual void SwapDescriptor(SimulationDescriptor descriptor) {
			this.RemoveDescriptorByType(descriptor.Type);
			this.AddDescriptor(descriptor, false);
		}

		public void AddChild(SimulationObjectWrapper child) {
			this.SimulationObject.AddChild(child.SimulationObject);
		}

		public void RemoveChild(SimulationObjectWrapper child) {
			this.SimulationObject.RemoveChild(child.SimulationObject);
		}

		public void Refresh(bool silent = false) {
			this.SimulationObject.Refresh();
			this.OnRefreshed();
			if (!silent && this.Refreshed != null) {
				this.Refreshed(this);
			}
		}

		public virtual void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
		}

		public virtual void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
			this.SimulationObject.Name = serializer.SerializeElement("Name", this.SimulationObject.Name);
			this.SimulationObject.Serialize(serializer);
		}

		public void Dispose() {
			this.Dispose(true);
		}

		protected virtual void OnRefreshed() {
		}

		protected virtual void Dispose(bool disposing) {
			this.disposed = true;
		}
	}
}
