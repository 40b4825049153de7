using System;
using Amplitude;
using Amplitude.Unity.Simulation;

/// <summary>
/// The department that moves an empire's resources into and out of the stocks where they lie, and
/// tells their amounts there, and of each stock that changes.
/// </summary>
public class DepartmentOfTheTreasury : Agency {
	public DepartmentOfTheTreasury(Empire empire) : base(empire) {
	}

	public bool TryGetResourceStockValue(SimulationObject location, StaticString resourceName, out float stock, bool silent) {
		stock = location.GetPropertyValue(resourceName);
		return true;
	}

	/// <summary>The empire's own stock takes the amount, unless it cannot pay it.</summary>
	public bool Execute(OrderTransferResource order) {
		return this.TryTransferResources(this.Empire.SimulationObject, order.ResourceName, order.Amount);
	}

	public event EventHandler<ResourcePropertyChangeEventArgs> ResourcePropertyChange;

	public event EventHandler ResourceCollectionPassEnded;

	/// <summary>
	/// Adds the amount (a withdrawal when negative) to the resource's stock at the location; false,
	/// changing nothing, when the stock cannot pay it.
	/// </summary>
	public bool TryTransferResources(SimulationObject location, StaticString resourceName, float amount) {
		float stock = location.GetPropertyBaseValue(resourceName) + amount;
		if (stock < 0f) {
			return false;
		}
		location.SetPropertyBaseValue(resourceName, stock);
		if (this.ResourcePropertyChange != null) {
			this.ResourcePropertyChange(this, new ResourcePropertyChangeEventArgs(location, resourceName));
		}
		return true;
	}

	public static class Resources {
		public static readonly StaticString EmpireEmpirePoint = "EmpirePoint";
	}
}
