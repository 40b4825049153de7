using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Amplitude.Unity.Framework;

/// <summary>
/// Holds the wars between the game's empires: a war begins when an empire's relation with another
/// turns to war, that empire attacking, and ends when the relation leaves war.
/// </summary>
public class DiplomaticWarRepository : GameAncillary, IDiplomaticWarRepositoryService {
	private readonly List<WarInstance> warInstances = new List<WarInstance>();

	public override IEnumerator BindServices(IServiceContainer serviceContainer) {
		yield return base.BindServices(serviceContainer);
		foreach (MajorEmpire empire in this.Game.EnumerableMajorEmpires) {
			empire.GetAgency<DepartmentOfForeignAffairs>().DiplomaticRelationStateChange += this.DepartmentOfForeignAffairs_DiplomaticRelationStateChange;
		}
		serviceContainer.AddService<IDiplomaticWarRepositoryService>(this);
	}

	public override void UnbindServices(IServiceContainer serviceContainer) {
		serviceContainer.RemoveService<IDiplomaticWarRepositoryService>();
		base.UnbindServices(serviceContainer);
	}

	public bool TryGetWarInstanceOpposingEmpires(Empire empire, Empire otherEmpire, out WarInstance warInstance) {
		warInstance = this.warInstances.FirstOrDefault(candidate => candidate.Opposes(empire, otherEmpire));
		return warInstance != null;
	}

	protected override void Releasing() {
		this.warInstances.Clear();
		base.Releasing();
	}

	private void DepartmentOfForeignAffairs_DiplomaticRelationStateChange(object sender, DiplomaticRelationStateChangeEventArgs e) {
		WarInstance warInstance;
		bool atWar = this.TryGetWarInstanceOpposingEmpires(e.Empire, e.EmpireWithWhichTheStatusChange, out warInstance);
		if (e.State.Name == DiplomaticRelationState.Names.Major.War && !atWar) {
			this.warInstances.Add(new WarInstance(e.Empire, e.EmpireWithWhichTheStatusChange));
		} else if (e.State.Name != DiplomaticRelationState.Names.Major.War && atWar) {
			this.warInstances.Remove(warInstance);
		}
	}
}
