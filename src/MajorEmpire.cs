using Amplitude;

/// <summary>
/// An empire that a player plays, with its departments.
/// </summary>
public class MajorEmpire : Empire {
	public MajorEmpire(int index, StaticString name) : base(index, name) {
		this.AddAgency(new DepartmentOfDefense(this));
	}
}
