/*
 * Drives a ship's in-battle GUI card by keeping at most one of two card variants, a detailed one
 * and a simplified one, active at a time. Bind wires a card holder and encounter into both
 * variants, leaves them hidden and caches the galaxy camera transform; OnShowBattleScreen then
 * scales the holder's visibility distances. While active, each Update re-runs the visibility
 * choice from scan-view state, camera distance and optional occlusion by other holders, then
 * repositions whichever card is active. Simulation-property events from the holder feed damage,
 * shot and shield deltas into both variants, and the holder's destruction deactivates the
 * controller.
 */
using Amplitude.Unity.Gui;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleShipCardController : MonoBehaviour, IDockHolderEntityCardProvider
{
	#region Public fields
	public BattleShipCardDetailed DetailedBattleShipCard;
	public BattleShipCardSimple SimplifiedBattleShipCard;
	#endregion

	#region Private fields
	/// <summary>
	/// Holders that IsOccluded tests as possible blockers between the camera and this ship; the
	/// list may contain this controller's own holder, which is skipped.
	/// </summary>
	private List<IGuiBattleCardHolder> visibilityObstacles;
	/// <summary>
	/// The variant currently shown, or null when neither is; it is compared by reference against
	/// the two public cards to decide whether a swap is needed.
	/// </summary>
	private BattleEntityCard activeBattleShipCard;
	/// <summary>
	/// These three thresholds are already multiplied by the holder's GuiBattleCardScaleFactor; all
	/// are zero until OnShowBattleScreen runs and again after OnHideBattleScreen.
	/// </summary>
	private float visibilityDistanceMinWithScale;
	private float visibilityDistanceMaxWithScale;
	private float visibilityDistanceSimplifiedWithScale;
	private GalaxyEncounter galaxyEncounter;
	private Transform cameraTransform;
	private IGuiBattleCardHolder privateBattleEntityCardHolder;
	#endregion

	#region IDockHolderEntityCardProvider implementation

	public IGuiBattleCardHolder GuiBattleCardHolder
	{
		get
		{
			return this.privateBattleEntityCardHolder;
		}
		// Swapping the holder moves both event subscriptions from the old holder to the new one,
		// so the controller never listens to a holder it no longer owns; assigning null only
		// unsubscribes.
		private set
		{
			if (this.privateBattleEntityCardHolder != null)
			{
				this.privateBattleEntityCardHolder.SimulationPropertyChanged -= GuiBattleCardHolder_SimulationPropertyChanged;
				this.privateBattleEntityCardHolder.DestructionComplete -= GuiBattleCardHolder_DestructionComplete;
			}

			this.privateBattleEntityCardHolder = value;

			if (this.privateBattleEntityCardHolder != null)
			{
				this.privateBattleEntityCardHolder.SimulationPropertyChanged += GuiBattleCardHolder_SimulationPropertyChanged;
				this.privateBattleEntityCardHolder.DestructionComplete += GuiBattleCardHolder_DestructionComplete;
			}
		}
	}

	public bool IsVisible
	{
		get
		{
			return this.activeBattleShipCard != null;
		}
	}

	public bool IsInScanView { get; set; }
	public bool IsActive { get; private set; }
	public bool IsParentFlotillaCardVisible { get; set; }

	/// <summary>
	/// Yields the simplified card first, then the detailed one, whether or not either is shown.
	/// </summary>
	public IEnumerable<BattleEntityCard> BattleEntityCards
	{
		get
		{
			yield return this.SimplifiedBattleShipCard;
			yield return this.DetailedBattleShipCard;
		}
	}

	/// <summary>
	/// Must run after Bind, since it reads the bound holder. Example: VisibilityDistanceMax 200
	/// with scale factor 2 gives an upper bound of 400.
	/// </summary>
	public void OnShowBattleScreen()
	{
		Gui.AssertNotNull(this.GuiBattleCardHolder);

		this.visibilityDistanceMinWithScale = this.GuiBattleCardHolder.VisibilityDistanceMin * this.GuiBattleCardHolder.GuiBattleCardScaleFactor;
		this.visibilityDistanceMaxWithScale = this.GuiBattleCardHolder.VisibilityDistanceMax * this.GuiBattleCardHolder.GuiBattleCardScaleFactor;
		this.visibilityDistanceSimplifiedWithScale = this.GuiBattleCardHolder.VisibilityDistanceSimplified * this.GuiBattleCardHolder.GuiBattleCardScaleFactor;
	}

	/// <summary>
	/// With all three thresholds at zero, any positive camera distance exceeds the maximum, so
	/// RefreshVisibility hides both cards until the battle screen is shown again.
	/// </summary>
	public void OnHideBattleScreen()
	{
		this.visibilityDistanceMinWithScale = 0f;
		this.visibilityDistanceMaxWithScale = 0f;
		this.visibilityDistanceSimplifiedWithScale = 0f;
	}

	public void Bind(IGuiBattleCardHolder battleCardHolder, GalaxyEncounter galaxyEncounter, List<IGuiBattleCardHolder> visibilityObstacles)
	{
		if (battleCardHolder == null)
		{
			throw new ArgumentNullException("battleCardHolder");
		}

		if (galaxyEncounter == null)
		{
			throw new ArgumentNullException("galaxyEncounter");
		}

		// Rebinding an already bound controller first runs Unbind, so the previous holder's events
		// and card bindings are released before the new ones are set.
		if (this.GuiBattleCardHolder != null)
		{
			this.Unbind();
		}

		this.GuiBattleCardHolder = battleCardHolder;
		this.galaxyEncounter = galaxyEncounter;
		this.visibilityObstacles = visibilityObstacles;

		// Init cards.
		this.DetailedBattleShipCard.AgeTransform.Init();
		this.DetailedBattleShipCard.Load();
		this.DetailedBattleShipCard.Bind(this.GuiBattleCardHolder, this.galaxyEncounter, visibilityObstacles);
		this.DetailedBattleShipCard.Hide(true);

		this.SimplifiedBattleShipCard.AgeTransform.Init();
		this.SimplifiedBattleShipCard.Load();
		this.SimplifiedBattleShipCard.Bind(this.GuiBattleCardHolder, this.galaxyEncounter, visibilityObstacles);
		this.SimplifiedBattleShipCard.Hide(true);

		// The camera transform is read from the detailed card's galaxy screen and reused every
		// frame for distance and direction.
		this.cameraTransform = this.DetailedBattleShipCard.GuiGalaxyScreen.Camera.CameraTransform;

		// Activation only lets Update run; no card appears before the next RefreshVisibility, and
		// none while the thresholds are still zero.
		this.Activate(true);
	}

	/// <summary>
	/// Each card is null-checked before being hidden, unbound and unloaded; clearing the holder
	/// through its property also removes both event handlers.
	/// </summary>
	public void Unbind()
	{
		if (this.DetailedBattleShipCard != null)
		{
			this.DetailedBattleShipCard.Hide(true);
			this.DetailedBattleShipCard.Unbind();
			this.DetailedBattleShipCard.Unload();
		}

		if (this.SimplifiedBattleShipCard != null)
		{
			this.SimplifiedBattleShipCard.Hide(true);
			this.SimplifiedBattleShipCard.Unbind();
			this.SimplifiedBattleShipCard.Unload();
		}

		if (this.GuiBattleCardHolder != null)
		{
			this.GuiBattleCardHolder = null;
		}

		this.galaxyEncounter = null;
		this.visibilityObstacles = null;

		this.Activate(false);
	}

	public void OnRegisterAttacker(IGuiBattleCardHolder cardHolder)
	{
	}

	public void OnUnregisterAttacker(IGuiBattleCardHolder cardHolder)
	{
	}
	#endregion

	/// <summary>
	/// Only deactivation has side effects: the active card is hidden through Hide(true) and
	/// forgotten, while activation just sets the flag.
	/// </summary>
	private void Activate(bool activate)
	{
		this.IsActive = activate;

		if (!this.IsActive && this.activeBattleShipCard != null)
		{
			this.activeBattleShipCard.Hide(true);
			this.activeBattleShipCard = null;
		}
	}

	/// <summary>
	/// Chooses which variant to show. Example with scaled thresholds min 20, simplified 100, max
	/// 400: a distance of 80 shows the detailed card, 150 shows the simplified one, and 15 or 500
	/// hides both.
	/// </summary>
	private void RefreshVisibility()
	{
		// Outside scan view, or while the parent flotilla card is shown, this card steps aside and
		// no distance or occlusion work is done.
		if (!this.IsInScanView || this.IsParentFlotillaCardVisible)
		{
			if (this.activeBattleShipCard != null)
			{
				this.activeBattleShipCard.Hide();
				this.activeBattleShipCard = null;
			}

			return;
		}

		Vector3 position = this.GuiBattleCardHolder.Position;
		Vector3 cameraPosition = this.cameraTransform.position;
		Vector3 cameraToNewPositionDirection = position - cameraPosition;
		float distanceFromCamera = cameraToNewPositionDirection.magnitude;
		// The direction is normalized so the hit distance returned by IsOccluded is in the same
		// units as distanceFromCamera.
		cameraToNewPositionDirection = cameraToNewPositionDirection.normalized;

		bool isOutOfBounds = distanceFromCamera < this.visibilityDistanceMinWithScale || distanceFromCamera > this.visibilityDistanceMaxWithScale;
		// Occlusion is tested only when the holder enables it, and it is evaluated even when the
		// card is already out of bounds.
		bool isOccluded = this.GuiBattleCardHolder.CheckOcclusionForGuiBattleCard && this.IsOccluded(cameraPosition, cameraToNewPositionDirection, distanceFromCamera);
		if (isOutOfBounds || isOccluded)
		{
			// Both variants are hidden here, not only the active one.
			this.DetailedBattleShipCard.Hide();
			this.SimplifiedBattleShipCard.Hide();
			this.activeBattleShipCard = null;
		}
		else if (distanceFromCamera < this.visibilityDistanceSimplifiedWithScale)
		{
			// Hide and Show run only when the wanted variant differs from the current one, so
			// staying inside one distance band does not re-show the card every frame.
			if (this.activeBattleShipCard != this.DetailedBattleShipCard)
			{
				if (this.activeBattleShipCard != null)
				{
					this.activeBattleShipCard.Hide();
				}

				this.activeBattleShipCard = this.DetailedBattleShipCard;
				this.activeBattleShipCard.Show();
			}
		}
		else if (this.activeBattleShipCard != this.SimplifiedBattleShipCard)
		{
			if (this.activeBattleShipCard != null)
			{
				this.activeBattleShipCard.Hide();
			}

			this.activeBattleShipCard = this.SimplifiedBattleShipCard;
			this.activeBattleShipCard.Show();
		}
	}

	/// <summary>
	/// Returns true when the camera ray hits the shrunken local bounds of any other active obstacle
	/// before it reaches this ship.
	/// </summary>
	private bool IsOccluded(Vector3 cameraPosition, Vector3 cameraToNewPositionDirection, float distanceFromCamera)
	{
		for (int i = 0; i < this.visibilityObstacles.Count; i++)
		{
			IGuiBattleCardHolder obstacle = this.visibilityObstacles[i];
			// This ship never occludes itself, and inactive holders are ignored.
			if (obstacle == this.GuiBattleCardHolder)
			{
				continue;
			}

			if (!obstacle.IsActive)
			{
				continue;
			}

			Vector3 obstaclePosition = obstacle.Position;
			Quaternion obstacleRotation = obstacle.Rotation;
			Quaternion obstacleInvertRotation = Quaternion.Inverse(obstacleRotation);

			// Project ray using the obstacle coordinate system.
			Vector3 ownerCoordinateSystemOrigin = cameraPosition - obstaclePosition;
			// Subtracting the obstacle position and applying its inverse rotation puts the camera
			// in obstacle-local space, where LocalBounds is an axis-aligned box; rotating the unit
			// direction keeps its length, so the hit distance stays in world units.
			ownerCoordinateSystemOrigin = obstacleInvertRotation * ownerCoordinateSystemOrigin;

			Vector3 ownerCoordinateSystemDirection = obstacleInvertRotation * cameraToNewPositionDirection;

			Ray ray = new Ray(ownerCoordinateSystemOrigin, ownerCoordinateSystemDirection);
			float rayDistance = 0.0f;
			// The box keeps its centre but is scaled to 80% of its size, so a ray that only
			// crosses the outer margin of the obstacle does not count as blocked.
			Bounds bounds = new Bounds(obstacle.LocalBounds.center, obstacle.LocalBounds.size * 0.8f);
			bool intersectRay = bounds.IntersectRay(ray, out rayDistance);

			// A hit farther away than this ship means the obstacle lies behind it and does not
			// block the view.
			if (intersectRay && rayDistance < distanceFromCamera)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Visibility is chosen before positioning, so the card positioned this frame is the one just
	/// made active.
	/// </summary>
	private void Update()
	{
		if (!this.IsActive)
		{
			return;
		}

		this.RefreshVisibility();

		if (this.activeBattleShipCard != null)
		{
			this.activeBattleShipCard.Positionning.UpdatePositionning();
		}
	}

	/// <summary>
	/// Only the listed simulation properties are forwarded, with their delta, and to both variants,
	/// so the hidden variant receives the same changes as the shown one.
	/// </summary>
	private void GuiBattleCardHolder_SimulationPropertyChanged(object sender, GalaxyEncounterEntitySimulationPropertyChangedEventArgs args)
	{
		if (args.PropertyName == SimulationProperties.EncounterShip.DamageApplied ||
			args.PropertyName == SimulationProperties.EncounterShip.DamageAppliedAbsorbedByShield ||
			args.PropertyName == SimulationProperties.EncounterShip.DamageAppliedAbsorbedByHullPlating ||
			args.PropertyName == SimulationProperties.EncounterShip.DamageReceived ||
			args.PropertyName == SimulationProperties.EncounterShip.DamageReceivedAbsorbedByShield ||
			args.PropertyName == SimulationProperties.EncounterShip.DamageReceivedAbsorbedByHullPlating ||
			args.PropertyName == SimulationProperties.EncounterShip.TotalShotSent ||
			args.PropertyName == SimulationProperties.EncounterShip.TotalHitSent ||
			args.PropertyName == SimulationProperties.EncounterShip.TotalShotReceived ||
			args.PropertyName == SimulationProperties.EncounterShip.TotalHitReceived ||
			args.PropertyName == SimulationProperties.Ship.Shield ||
			args.PropertyName == SimulationProperties.Ship.ShipManpowerStock ||
			args.PropertyName == SimulationProperties.EncounterShip.ActiveBoardingPodCount)
		{
			this.DetailedBattleShipCard.RecordPropertyValueChange(args.PropertyName, args.DeltaValue);
			this.SimplifiedBattleShipCard.RecordPropertyValueChange(args.PropertyName, args.DeltaValue);
		}
	}
	
	/// <summary>
	/// Destruction deactivates the controller without unbinding, so the holder's events stay
	/// subscribed until Unbind or a rebind.
	/// </summary>
	private void GuiBattleCardHolder_DestructionComplete(object sender, EventArgs e)
	{
		this.Activate(false);
	}
}
