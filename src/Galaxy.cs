using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The galaxy of a game: its constellations, its special nodes, and the seed from which it was
/// generated.
/// </summary>
public class Galaxy : IPositioningService {
	public Galaxy(int seed, Constellation[] constellations) {
		this.Seed = seed;
		this.Constellations = constellations;
	}

	public int Seed { get; private set; }

	public Constellation[] Constellations { get; private set; }

	public List<SpecialNode> SpecialNodes { get; } = new List<SpecialNode>();

	public GameNode[] GameNodes {
		get { return this.Constellations.SelectMany(constellation => constellation.StarSystems).ToArray<GameNode>(); }
	}

	public float GetDistance(GameNode from, GameNode to) {
		return UnityEngine.Vector3.Distance(from.GalaxyPosition, to.GalaxyPosition);
	}

	public GameNode GetGameNode(NodePosition nodePosition) {
		return this.Constellations.SelectMany(constellation => constellation.StarSystems).FirstOrDefault(node => node.NodePosition == nodePosition);
	}
}
