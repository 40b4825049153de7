using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Amplitude.Unity.Framework;

/// <summary>
/// Holds the alliances between empires.
/// </summary>
public class AllianceRepository : GameAncillary, IAllianceRepositoryService {
	private readonly List<Alliance> alliances = new List<Alliance>();

	public event CollectionChangeEventHandler OnAllianceCollectionChange;

	public int AllianceCount {
		get { return this.alliances.Count; }
	}

	public override IEnumerator BindServices(IServiceContainer serviceContainer) {
		yield return base.BindServices(serviceContainer);
		serviceContainer.AddService<IAllianceRepositoryService>(this);
	}

	public override void UnbindServices(IServiceContainer serviceContainer) {
		serviceContainer.RemoveService<IAllianceRepositoryService>();
		base.UnbindServices(serviceContainer);
	}

	/// <summary>The alliance that the empire is in, if any.</summary>
	public Alliance FindAllianceOf(Empire empire) {
		return this.alliances.Find(alliance => alliance.AllianceEmpiresGuids.Contains(empire.GUID));
	}

	public IEnumerator<Alliance> GetEnumerator() {
		return this.alliances.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return this.GetEnumerator();
	}
}
