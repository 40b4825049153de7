/// <summary>
/// An effect on a node of the galaxy, of its definition.
/// </summary>
public class NodeEffect {
	public NodeEffect(NodeEffectDefinition definition) {
		this.Definition = definition;
	}

	public NodeEffectDefinition Definition { get; private set; }
}
