using System;
using Amplitude;
using Amplitude.Unity.Simulation;
using UnityEngine;

/// <summary>
/// A thing of a battle in the galaxy view, which holds battle cards: its object's transform places
/// and turns it; it fights until its destruction completes, and tells of the changes of its
/// properties as the battle plays.
/// </summary>
public abstract class GalaxyEncounterEntity : MonoBehaviour, IGuiBattleCardHolder {
	public event EventHandler<GalaxyEncounterEntitySimulationPropertyChangedEventArgs> SimulationPropertyChanged;

	public event EventHandler DestructionComplete;

	public Vector3 Position {
		get { return this.transform.position; }
	}

	public Quaternion Rotation {
		get { return this.transform.rotation; }
	}

	public Bounds LocalBounds { get; protected set; }

	public float VisibilityDistanceMin { get; protected set; }

	public float VisibilityDistanceMax { get; protected set; }

	public float VisibilityDistanceSimplified { get; protected set; }

	public float GuiBattleCardScaleFactor { get; protected set; } = 1f;

	public bool CheckOcclusionForGuiBattleCard { get; protected set; }

	public bool IsActive { get; private set; } = true;

	public Empire Empire { get; protected set; }

	public abstract SimulationObjectWrapper EncounterEntity { get; }

	public abstract float Health { get; }

	public abstract float MaximumHealth { get; }

	public override string ToString() {
		return this.gameObject.name;
	}

	internal void ChangeProperty(StaticString propertyName, float deltaValue) {
		if (this.SimulationPropertyChanged != null) {
			this.SimulationPropertyChanged(this, new GalaxyEncounterEntitySimulationPropertyChangedEventArgs(propertyName, deltaValue));
		}
	}

	internal void CompleteDestruction() {
		this.IsActive = false;
		if (this.DestructionComplete != null) {
			this.DestructionComplete(this, EventArgs.Empty);
		}
	}
}
