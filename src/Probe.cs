using UnityEngine;

/// <summary>
/// A probe that a fleet of an empire launched: it flies through the galaxy, a step in its
/// direction each turn, for its remaining lifetime, and sees what it passes.
/// </summary>
public class Probe : IGameEntity {
	public Probe(GameEntityGUID guid, Empire empire, Vector3 galaxyPosition) {
		this.GUID = guid;
		this.Empire = empire;
		this.GalaxyPosition = galaxyPosition;
		this.PreviousGalaxyPosition = galaxyPosition;
	}

	public GameEntityGUID GUID { get; private set; }

	public Empire Empire { get; private set; }

	public Vector3 GalaxyPosition { get; set; }

	public Vector3 PreviousGalaxyPosition { get; private set; }

	public Vector3 Direction { get; set; }

	public int RemainingLifetime { get; set; }

	public bool IsVisionActive { get; private set; }

	/// <summary>Whether the fog of war has to be computed again for what the probe sees.</summary>
	public bool IsVisionAndFogOfWarDirty { get; private set; }

	public void ForcePreviousGalaxyPosition(Vector3 galaxyPosition) {
		this.PreviousGalaxyPosition = galaxyPosition;
	}

	public void SetVisionActive(bool active, bool setDirty) {
		this.IsVisionActive = active;
		if (setDirty) {
			this.SetVisionAndFogOfWarDirty();
		}
	}

	public void SetVisionAndFogOfWarDirty() {
		this.IsVisionAndFogOfWarDirty = true;
	}

	public override string ToString() {
		return string.Format("probe #{0}", this.GUID);
	}
}
