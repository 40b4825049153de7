using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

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

	/// <summary>The ids of its empires, in the order that they joined it.</summary>
	public GameEntityGUID[] AllianceEmpiresGuids {
		get { return this.allianceEmpires.Select(allianceEmpire => allianceEmpire.Empire.GUID).ToArray(); }
	}

	public IEnumerator<AllianceEmpire> AllianceEmpires {
		get { return this.allianceEmpires.GetEnumerator(); }
	}
}
