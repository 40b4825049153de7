/*
 * Gathers everything that can be built into one dictionary keyed by name: ship designs from the
 * ship design repository and elements from the ConstructibleElement database. BindServices waits
 * for the ship design service, fills the dictionary, raises a Refresh change, then subscribes to
 * ship design changes so that added or removed designs are mirrored here. Register and Unregister
 * change the dictionary at runtime, and each change is reported through
 * ConstructibleRepositoryChange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Amplitude;
using Amplitude.Extensions;
using Amplitude.Unity.Framework;

public class ConstructibleRepository : GameAncillary, IConstructibleRepositoryService
{
	#region Fields

		private Dictionary<StaticString, IConstructible> constructibles;
		private WeakReference<IShipDesignRepositoryService> shipDesignRepositoryService;

		#region Events

				public event CollectionChangeEventHandler ConstructibleRepositoryChange;

			#endregion

	#endregion

	#region Methods

		#region GameAncillary

				public override IEnumerator BindServices(IServiceContainer serviceContainer)
				{
					// Bind required services.
					yield return base.BindServices();

			// Wait for repository data...
			while (Services.GetService<IShipDesignRepositoryService>() == null)
			{
				// Polls once per coroutine step until the ship design service is registered;
				// binding does not go on before that.
				yield return null;
			}

			this.shipDesignRepositoryService = Services.GetServiceWeakRef<IShipDesignRepositoryService>();

			this.constructibles = new Dictionary<StaticString, IConstructible>();

			// Add ShipDesigns.
			foreach (ShipDesign shipDesign in this.shipDesignRepositoryService.Target.GetValues())
			{
				// Ship designs are added with Add, so two designs with the same name throw an
				// ArgumentException.
				this.constructibles.Add(shipDesign.Name, shipDesign);
			}

			// Add ConstructibleElements.
			IDatabase<ConstructibleElement> constructibleElementsDatabase = Databases.GetDatabase<ConstructibleElement>();

			foreach (ConstructibleElement element in constructibleElementsDatabase.GetValues())
			{
				// The indexer overwrites, so an element that shares a name with a ship design
				// replaces the design.
				this.constructibles[element.Name] = element;
			}

			// Raise 'ConstructibleRepositoryChange' event.
			this.NotifyConstructibleRepositoryChange(CollectionChangeAction.Refresh, null);

			// Bind to 'ShipDesignRepositoryChange' event.
			this.shipDesignRepositoryService.Target.ShipDesignRepositoryChange += this.IShipDesignRepositoryService_ShipDesignRepositoryChange;

			// Expose service.
			serviceContainer.AddService<IConstructibleRepositoryService>(this);
		}
				
		public override void UnbindServices(IServiceContainer serviceContainer)
		{
			base.UnbindServices(serviceContainer);
			// Unsubscribes only if the ship design service is still alive.
			if (this.shipDesignRepositoryService.IsAlive)
			{
				// Unbind from 'ShipDesignRepositoryChange' event.
				this.shipDesignRepositoryService.Target.ShipDesignRepositoryChange -= this.IShipDesignRepositoryService_ShipDesignRepositoryChange;
			}

			// Hide service.
			serviceContainer.RemoveService<IConstructibleRepositoryService>();
		}


		#endregion

		public bool TryGetValue(StaticString name, out IConstructible constructible)
		{
			return this.constructibles.TryGetValue(name, out constructible);
		}

		public void Register(IConstructible constructible)
		{
			if (constructible == null)
			{
				throw new ArgumentNullException("constructible");
			}
			// A duplicate name is only logged; the existing entry stays and no event is raised.
			if (!this.constructibles.ContainsKey(constructible.Name))
			{
				this.constructibles.Add(constructible.Name, constructible);
				this.NotifyConstructibleRepositoryChange(CollectionChangeAction.Add, constructible);
				return;
			}

			Game.LogWarning("A constructible is already registered with name '{0}'", constructible.Name);
		}

		public void Unregister(IConstructible constructible)
		{
			if (constructible == null)
			{
				throw new ArgumentNullException("constructible");
			}
			// Removal goes by name, so any entry with that name is removed, even a different
			// instance; an unknown name does nothing.
			if (this.constructibles.ContainsKey(constructible.Name))
			{
				this.constructibles.Remove(constructible.Name);
				this.NotifyConstructibleRepositoryChange(CollectionChangeAction.Remove, constructible);
			}
		}

		public IEnumerable<IConstructible> GetValues()
		{
			// Returns the live dictionary values, so changing the repository while enumerating
			// them makes the enumeration throw.
			return this.constructibles.Values.AsEnumerable<IConstructible>();
		}

		/// <summary>
		/// Lazily yields only entries of type TFilter; for example, GetValues&lt;ShipDesign&gt;()
		/// gives just the ship designs that no same-named element has replaced.
		/// </summary>
		public IEnumerable<IConstructible> GetValues<TFilter>()
		{
			foreach (IConstructible constructible in this.constructibles.Values)
			{
				if (constructible is TFilter)
				{
					yield return constructible;
				}
			}
			yield break;
		}

		private void NotifyConstructibleRepositoryChange(CollectionChangeAction action, IConstructible constructible)
		{
			if (this.ConstructibleRepositoryChange != null)
			{
				this.ConstructibleRepositoryChange(this, new CollectionChangeEventArgs(action, constructible));
			}
		}

		private void IShipDesignRepositoryService_ShipDesignRepositoryChange(object sender, ShipDesignRepositoryChangeEventArgs e)
		{
			// Only Add and Remove are handled; any other action leaves the dictionary unchanged
			// and raises nothing.
			switch (e.Action)
			{
				case ShipDesignRepositoryChangeAction.Add:
					// The asserts expect a design never to be added twice or removed while absent;
					// listeners receive the same Add or Remove action.
					Game.Assert(!this.constructibles.ContainsKey(e.ShipDesign.Name));
					this.constructibles.Add(e.ShipDesign.Name, e.ShipDesign);
					this.NotifyConstructibleRepositoryChange(CollectionChangeAction.Add, e.ShipDesign);
					break;

				case ShipDesignRepositoryChangeAction.Remove:
					Game.Assert(this.constructibles.ContainsKey(e.ShipDesign.Name));
					this.constructibles.Remove(e.ShipDesign.Name);
					this.NotifyConstructibleRepositoryChange(CollectionChangeAction.Remove, e.ShipDesign);
					break;
			}
		}

		#endregion
}
