// Stand-in for the victory rules, which are not in this code: no victory condition is checked, so
// no victory is achieved and no rank changes.
using System.Collections;
using System.Linq;
using Amplitude.Unity.Framework;

/// <summary>
/// The default victory is the first of the victory condition datatable.
/// </summary>
public class VictoryManager : GameAncillary, IVictoryManagementService {
	public VictoryConditionDefinition AchievedVictory { get; private set; }

	public VictoryConditionDefinition DefaultVictory {
		get { return Databases.GetDatabase<VictoryConditionDefinition>().GetValues().First(); }
	}

	public override IEnumerator BindServices(IServiceContainer serviceContainer) {
		yield return base.BindServices(serviceContainer);
		serviceContainer.AddService<IVictoryManagementService>(this);
	}

	public override void UnbindServices(IServiceContainer serviceContainer) {
		serviceContainer.RemoveService<IVictoryManagementService>();
		base.UnbindServices(serviceContainer);
	}

	public void ClientRefreshEmpireRanks() {
		// The ranks and the victory conditions belong to the victory rules that are not here.
	}
}
