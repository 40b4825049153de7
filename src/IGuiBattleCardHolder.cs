using System;
using Amplitude.Unity.Simulation;
using UnityEngine;

/// <summary>
/// What battle cards show in the galaxy view (a ship, a flotilla): where it is, how it is turned and
/// its size, the camera distances at which its cards show, whether it hides the cards behind it and
/// still fights, its empire and health, the entity of the encounter that it stands for, the changes
/// of that entity's properties, and its destruction's end.
/// </summary>
public interface IGuiBattleCardHolder {
	event EventHandler<GalaxyEncounterEntitySimulationPropertyChangedEventArgs> SimulationPropertyChanged;

	event EventHandler DestructionComplete;

	Vector3 Position { get; }

	Quaternion Rotation { get; }

	Bounds LocalBounds { get; }

	float VisibilityDistanceMin { get; }

	float VisibilityDistanceMax { get; }

	float VisibilityDistanceSimplified { get; }

	float GuiBattleCardScaleFactor { get; }

	bool CheckOcclusionForGuiBattleCard { get; }

	bool IsActive { get; }

	Empire Empire { get; }

	SimulationObjectWrapper EncounterEntity { get; }

	float Health { get; }

	float MaximumHealth { get; }
}
