using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// An alliance of empires.
/// </summary>
public class Alliance {
	private readonly List<AllianceEmpire> allianceEmpires = new List<AllianceEmpire>();

	public event CollectionChangeEventHandler OnEmpireCollectionChange;

	public string LocalizedName { get; private set; }

	public int EmpireCount {
		get { return this.allianceEmpires.Count; }
	}

	public IEnumerator<AllianceEmpire> AllianceEmpires {
		get { return this.allianceEmpires.GetEnumerator(); }
	}
}
