/// <summary>
/// The blockade of a trading route: for each node of its path, the part of its income that a guard
/// there leeches.
/// </summary>
public class TradingRouteBlockade {
	public TradingRouteBlockade(int pathLength) {
		this.NodeInfo = new NodeBlockadeInfo[pathLength];
		for (int i = 0; i < pathLength; i++) {
			this.NodeInfo[i] = new NodeBlockadeInfo();
		}
	}

	public NodeBlockadeInfo[] NodeInfo { get; private set; }

	public NodeBlockadeInfo this[int index] {
		get { return this.NodeInfo[index]; }
	}

	public class NodeBlockadeInfo {
		public float EffectiveSoftBlockadeLeechRatio { get; set; }
	}
}
