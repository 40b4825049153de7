using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;

/// <summary>
/// The influence of the empires' fleets over the galaxy: a fleet brings its empire's influence to
/// the star system where it docks, and takes it away when it leaves, and each change is told of.
/// </summary>
public class InfluenceManager : ServiceGameAncillary<IInfluenceService>, IInfluenceService {
	public event EventHandler<InfluenceUpdatedEventArgs> InfluenceUpdated;

	public override IEnumerator OnGalaxyLoaded(Galaxy galaxy) {
		foreach (StarSystemNode node in galaxy.Constellations.SelectMany(constellation => constellation.StarSystems)) {
			node.OnDockedEntitiesCollectionChanged += this.Node_OnDockedEntitiesCollectionChanged;
		}
		yield break;
	}

	private void Node_OnDockedEntitiesCollectionChanged(object sender, CollectionChangeEventArgs e) {
		if (this.InfluenceUpdated != null) {
			this.InfluenceUpdated(this, new InfluenceUpdatedEventArgs(new int[] { ((Fleet)e.Element).EmpireIndex }));
		}
	}
}
