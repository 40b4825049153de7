using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// The department that holds an empire's fleets.
/// </summary>
public class DepartmentOfDefense : Agency {
	private readonly List<Fleet> fleets = new List<Fleet>();

	public DepartmentOfDefense(Empire empire) : base(empire) {
		this.Fleets = this.fleets.AsReadOnly();
	}

	public ReadOnlyCollection<Fleet> Fleets { get; private set; }

	public void AddFleet(Fleet fleet) {
		this.fleets.Add(fleet);
	}
}
