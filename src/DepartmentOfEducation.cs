using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// The department that holds an empire's heroes.
/// </summary>
public class DepartmentOfEducation : Agency {
	public DepartmentOfEducation(Empire empire) : base(empire) {
		this.Heroes = new List<Hero>();
	}

	public event CollectionChangeEventHandler ActiveHeroesCollectionChange;

	public List<Hero> Heroes { get; private set; }
}
