/*
 * Drives one flotilla card through its lifetime. Bind attaches a card holder, loads and binds the
 * card, and activates the controller; Unbind reverses this. While active, Unity's Update refreshes
 * visibility every frame from scan view, overview state and the scaled camera-distance window set
 * by OnShowBattleScreen, then repositions the card. The visibility result is pushed to every
 * registered child ship card controller. The holder's events forward selected combat statistics to
 * the card, and its destruction event deactivates the controller.
 */
using System;
using System.Collections.Generic;
using Amplitude.Unity.Events;
using Amplitude.Unity.Gui;
using UnityEngine;

public class BattleFlotillaCardController : MonoBehaviour
{
  /// <summary>
  /// This window is the holder's visibility distances times its card scale factor. Both bounds are
  /// 0 until OnShowBattleScreen runs and again after OnHideBattleScreen.
  /// </summary>
  private float visibilityDistanceMinWithScale;
  private float visibilityDistanceMaxWithScale;
  private GalaxyEncounter galaxyEncounter;
  private IGuiBattleCardHolder privateBattleEntityCardHolder;
  private Transform cameraTransform;
  private List<BattleShipCardController> childBattleShipCardControllers = new List<BattleShipCardController>();
  public BattleFlotillaCard BattleFlotillaCard;

  public IGuiBattleCardHolder BattleEntityCardHolder
  {
    get
    {
      return this.privateBattleEntityCardHolder;
    }
    // Unsubscribes from the previous holder before subscribing to the new one, so assigning null
    // only unsubscribes.
    private set
    {
      if (this.privateBattleEntityCardHolder != null)
      {
        this.privateBattleEntityCardHolder.SimulationPropertyChanged -= this.GuiBattleCardHolder_SimulationPropertyChanged;
        this.privateBattleEntityCardHolder.DestructionComplete -= this.GuiBattleCardHolder_DestructionComplete;
      }
      this.privateBattleEntityCardHolder = value;
      if (this.privateBattleEntityCardHolder == null)
        return;
      this.privateBattleEntityCardHolder.SimulationPropertyChanged += this.GuiBattleCardHolder_SimulationPropertyChanged;
      this.privateBattleEntityCardHolder.DestructionComplete += this.GuiBattleCardHolder_DestructionComplete;
    }
  }

  public bool IsInScanView { get; set; }

  public bool IsInOverview { get; set; }

  public bool IsActive { get; private set; }

  public void OnShowBattleScreen()
  {
    // Bind must have set a holder before this runs.
    Gui.AssertNotNull(this.BattleEntityCardHolder);
    this.visibilityDistanceMinWithScale = this.BattleEntityCardHolder.VisibilityDistanceMin * this.BattleEntityCardHolder.GuiBattleCardScaleFactor;
    this.visibilityDistanceMaxWithScale = this.BattleEntityCardHolder.VisibilityDistanceMax * this.BattleEntityCardHolder.GuiBattleCardScaleFactor;
  }

  public void OnHideBattleScreen()
  {
    this.visibilityDistanceMinWithScale = 0.0f;
    this.visibilityDistanceMaxWithScale = 0.0f;
  }

  public void Bind(IGuiBattleCardHolder battleCardHolder, GalaxyEncounter galaxyEncounter, List<IGuiBattleCardHolder> visibilityObstacles)
  {
    if (battleCardHolder == null)
      throw new ArgumentNullException("battleCardHolder");
    if (galaxyEncounter == null)
      throw new ArgumentNullException("galaxyEncounter");
    // Rebinding first unbinds the previous holder, which hides and unloads the card before it is
    // loaded again.
    if (this.BattleEntityCardHolder != null)
      this.Unbind();
    this.BattleEntityCardHolder = battleCardHolder;
    this.galaxyEncounter = galaxyEncounter;
    // Child controllers registered before this call are discarded.
    this.childBattleShipCardControllers.Clear();
    this.BattleFlotillaCard.AgeTransform.Init();
    this.BattleFlotillaCard.Load();
    this.BattleFlotillaCard.Bind(this.BattleEntityCardHolder, this.galaxyEncounter, visibilityObstacles);
    // The card starts hidden, and RefreshVisibility in the next Update decides whether to show it.
    this.BattleFlotillaCard.Hide(true);
    // The camera transform is cached here and read by RefreshVisibility every frame.
    this.cameraTransform = this.BattleFlotillaCard.GuiGalaxyScreen.Camera.CameraTransform;
    this.Activate(true);
  }

  public void Unbind()
  {
    this.BattleFlotillaCard.Hide(true);
    this.BattleFlotillaCard.Unbind();
    this.BattleFlotillaCard.Unload();
    this.BattleEntityCardHolder = null;
    this.galaxyEncounter = null;
    this.childBattleShipCardControllers.Clear();
    // Activate(false) hides the card and stops Update from refreshing or positioning it.
    this.Activate(false);
  }

  public void RegisterChildBattleShipCardController(BattleShipCardController battleShipCardController)
  {
    this.childBattleShipCardControllers.Add(battleShipCardController);
  }

  private void Activate(bool activate)
  {
    this.IsActive = activate;
    if (this.IsActive)
      return;
    this.BattleFlotillaCard.Hide(true);
  }

  private void RefreshVisibility()
  {
    if (!this.IsInScanView)
    {
      this.BattleFlotillaCard.Hide();
      for (int index = 0; index < this.childBattleShipCardControllers.Count; ++index)
        this.childBattleShipCardControllers[index].IsParentFlotillaCardVisible = false;
    }
    else
    {
      Vector3 position = this.BattleEntityCardHolder.Position;
      Vector3 cameraToPosition = position - this.cameraTransform.position;
      float distance = cameraToPosition.magnitude;
      cameraToPosition = cameraToPosition.normalized;
      // Outside the min–max window the card is hidden unless in overview. For example, with min 10
      // and max 200 it shows at distance 50 but hides at 250. Before OnShowBattleScreen both
      // bounds are 0, so outside overview any positive distance hides it.
      if ((distance < this.visibilityDistanceMinWithScale || distance > this.visibilityDistanceMaxWithScale) && !this.IsInOverview)
      {
        this.BattleFlotillaCard.Hide();
        for (int index = 0; index < this.childBattleShipCardControllers.Count; ++index)
          this.childBattleShipCardControllers[index].IsParentFlotillaCardVisible = false;
      }
      else
      {
        this.BattleFlotillaCard.Show();
        for (int index = 0; index < this.childBattleShipCardControllers.Count; ++index)
          this.childBattleShipCardControllers[index].IsParentFlotillaCardVisible = true;
      }
    }
  }

  private void Update()
  {
    if (!this.IsActive)
      return;
    this.RefreshVisibility();
    // Positioning runs even on frames where the card was hidden.
    this.BattleFlotillaCard.Positionning.UpdatePositionning();
  }

  private void GuiBattleCardHolder_SimulationPropertyChanged(object sender, GalaxyEncounterEntitySimulationPropertyChangedEventArgs args)
  {
    // Only the listed encounter-ship damage, shot and hit counters and the ship shield value are
    // recorded; any other property is ignored.
    if (!(args.PropertyName == SimulationProperties.EncounterShip.DamageApplied) && !(args.PropertyName == SimulationProperties.EncounterShip.DamageAppliedAbsorbedByShield) && (!(args.PropertyName == SimulationProperties.EncounterShip.DamageAppliedAbsorbedByHullPlating) && !(args.PropertyName == SimulationProperties.EncounterShip.DamageReceived)) && (!(args.PropertyName == SimulationProperties.EncounterShip.DamageReceivedAbsorbedByShield) && !(args.PropertyName == SimulationProperties.EncounterShip.DamageReceivedAbsorbedByHullPlating) && (!(args.PropertyName == SimulationProperties.EncounterShip.TotalShotSent) && !(args.PropertyName == SimulationProperties.EncounterShip.TotalHitSent)) && !(args.PropertyName == SimulationProperties.EncounterShip.TotalShotReceived)) && (!(args.PropertyName == SimulationProperties.EncounterShip.TotalHitReceived) && !(args.PropertyName == SimulationProperties.Ship.Shield)))
      return;
    this.BattleFlotillaCard.RecordPropertyValueChange(args.PropertyName, args.DeltaValue);
  }

  private void GuiBattleCardHolder_DestructionComplete(object sender, EventArgs e)
  {
    // A destroyed holder stops updates and hides the card, but the controller stays bound until
    // Unbind.
    this.Activate(false);
  }
}
