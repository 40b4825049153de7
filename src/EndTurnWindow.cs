/*
 * Drives the end-turn control cluster of the game screen. It covers the end-turn button and turn
 * number, the three countdown arcs (common, overtime, last player) with their dots, the global
 * timer and real-time clock, idle-fleet cycling, apply-movements, multiplayer sync status, the
 * coordination-request toggle and, outside single-player, a circular table of competitor slots.
 * OnGameCreated waits for each service in turn and assigns it through a property whose setter
 * moves event subscriptions to the new target, and OnGameReleasing assigns null to detach them
 * all. Most event handlers only set Dirty, while Refresh rebuilds button states, labels, timers
 * and request toggles. SpecificUpdate runs each frame for hover, the global timer, timer dots and
 * out-of-time effects, reading the timer fields that EndTurnTimeChanged writes.
 */
#define ENABLE_DIAGNOSTICS
using Amplitude;
using Amplitude.Unity.AI.Client;
using Amplitude.Unity.Audio;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Client;
using Amplitude.Unity.Game.Orders;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Localization;
using Amplitude.Unity.Simulation;
using Amplitude.Unity.Session;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Amplitude.Unity.View;

public class EndTurnWindow : GuiWindow, Amplitude.Unity.Input.IInputHandler
{
	#region Static Fields
	/// <summary>
	/// Tints swapped by RefreshOutOfTimeAnimations: green and blue are restored on the common and
	/// overtime arcs and dots when out-of-time mode ends, and red is applied to those arcs, dots
	/// and FourTriangles when it begins.
	/// </summary>
	static Color greenColor = Gui.ColorFrom255Based(82, 206, 143);
	static Color blueColor = Gui.ColorFrom255Based(52, 177, 255);
	static Color redColor = Gui.ColorFrom255Based(255, 97, 97);
	#endregion

	#region Private Constants
	/// <summary>
	/// Used as the StartDelay of the players list alpha modifier while the cursor hovers the
	/// end-turn button, so the list appears only after this delay; moving away resets the delay to
	/// 0.
	/// </summary>
	private const float DelayBeforeShowingPlayersListPanel = 1f;
	/// <summary>
	/// Player counts up to this value use the Min start angle and spacing for the competitor table;
	/// larger counts use the Max pair.
	/// </summary>
	private const int CompetitorThresholdForPolarAngle = 8;
	/// <summary>
	/// Start-angle and spacing pairs chosen in BindCompetitorOrbitalSlots: 8 players give start 368
	/// and spacing -13, while 9 players give start 390 and spacing -11.
	/// </summary>
	private const float CompetitorCircularTablePolarStartAngleMin = 368f;
	private const float CompetitorCircularTablePolarStartAngleMax = 390f;
	private const float CompetitorCircularTablePolarSpacingMin = -13.0f;
	private const float CompetitorCircularTablePolarSpacingMax = -11.0f;
	#endregion

	#region Fields
	// turn end button related fields
	[HeaderAttribute("End Turn Buttons")]
	public AgeControlButton EndTurnButton;
	/// <summary>
	/// When present, its Refresh decides the end-turn button state through
	/// EndTurnDisabler_OnRefresh; when absent, Refresh sets EndTurnButton.Enable from CanEndTurn
	/// directly.
	/// </summary>
	public GuiTutorialDisablerTarget EndTurnDisabler;
	public AgeControlButton GameMenuButton;

	/// <summary>
	/// Enabled only when the turn can be ended and the player's transportation agency reports at
	/// least one movable fleet (UpdateApplyMovementsButton).
	/// </summary>
	public AgeControlButton ApplyMovementsButton;
	/// <summary>
	/// Enabled and blinking only while idleFleets is non-empty; IdleFleetsCountLabel shows the
	/// count, capped as "9+" from 10 fleets upward.
	/// </summary>
	public AgeControlButton NextIdleFleetButton;
	public AgeModifierSet NextIdleFleetBlinkingAnimation;
	public AgePrimitiveLabel IdleFleetsCountLabel;
	/// <summary>
	/// Enabled by RefreshSyncState only on a checksum mismatch while this client hosts the session;
	/// clicking it leads to the return-to-lobby confirmation.
	/// </summary>
	public AgeControlButton DesyncButton;

	/// <summary>
	/// Turned off and disabled at game start and release; RefreshRequest enables it only while the
	/// player is in an alliance, and ToggleIconCrossed shows when it is disabled or off.
	/// </summary>
	public AgeControlToggle RequestToggle;
	public AgePrimitiveImage ToggleIconCrossed;

	public AgePrimitiveLabel EndTurnTitle;
	/// <summary>
	/// Shows the end-turn service's Turn plus one, so internal turn 0 displays as "1"; it is hidden
	/// while saving.
	/// </summary>
	public AgePrimitiveLabel TurnLabel;

	// Timer related fields
	[HeaderAttribute("Timers")]
	public AgePrimitiveLabel GlobalTimerLabel;
	/// <summary>
	/// Each arc's MaxAngle is animated through its AgeModifierSet item, and each dot is moved to
	/// its arc's MaxAngle every frame by RefreshTimersDots.
	/// </summary>
	public AgePrimitiveArc CommonTimerArc;
	public AgePrimitiveArc OvertimeTimerArc;
	public AgePrimitiveArc LastPlayerTimerArc;
	public AgePrimitiveImage CommonTimerDot;
	public AgePrimitiveImage OvertimeTimerDot;
	public AgePrimitiveImage LastPlayerTimerDot;

	// animations related fields
	[HeaderAttribute("Animations")]
	public AgeTransform EndingTurnAnimation;
	public AgeTransform TurnEndedAnimation1;
	public AgeTransform TurnEndedAnimation2;
	public AgePrimitiveImage ChampagneCap;
	public AgePrimitiveImage FourTriangles;

	// Competitors panel
	[HeaderAttribute("Competitors")]
	public AgeTransform CompetitorsCircularTable;
	/// <summary>
	/// Instantiated once per player by ReserveChildren; each instance must carry a
	/// CompetitorOrbitalSlot component for RefreshCompetitorOrbitalSlot to bind it.
	/// </summary>
	public Transform CompetitorOrbitalPrefab;
	public PlayersListPanel PlayersListPanel;
	public RequestsListPanel RequestsListPanel;

	// synchro status related fields
	[HeaderAttribute("Sync Status")]
	public AgeTransform SyncGroup;
	public AgePrimitiveImage SyncIcon;
	public AgeTooltip SyncTooltip;

	// Real time clock related fields
	[HeaderAttribute("Real Time Clock")]
	public AgePrimitiveLabel RealTimeClockLabel;
	#endregion

	#region Properties
	/// <summary>
	/// Set false at the start of a turn when this client hosts, true at turn start otherwise, and
	/// true again whenever the AI client service reports it is sleeping.
	/// </summary>
	public bool AreAIsReady { get; set; }

	/// <summary>
	/// False when no alliance service is assigned (before OnGameCreated or after release),
	/// otherwise true when the alliance service finds an alliance containing Gui.PlayerEmpire.
	/// </summary>
	public bool IsPlayerInAlliance
	{
		get
		{
			if (this.AllianceRepositeryService != null)
			{
				return this.AllianceRepositeryService.FindAllianceOf(Gui.PlayerEmpire) != null;
			}
			return false;
		}
	}

	/// <summary>
	/// Mirrors RequestToggle.State and is pushed to the coordination request repository each time
	/// it changes, so that service follows the toggle.
	/// </summary>
	public bool CanSeeRequest { get; private set; }

	/// <summary>
	/// The setter detaches the three collection-change handlers from the previous empire's agencies
	/// before attaching them to the new empire's, so no empire keeps calling into this window after
	/// a switch. A missing agency is skipped, and assigning null only detaches.
	/// </summary>
	public Empire PlayerEmpire
	{
		get { return this.privatePlayerEmpire; }
		set
		{
			if (this.privatePlayerEmpire != null)
			{
				DepartmentOfLabour departmentOfLabour = this.privatePlayerEmpire.GetAgency<DepartmentOfLabour>();
				if (departmentOfLabour != null)
				{
					departmentOfLabour.EntityActionsChanged -= this.DepartmentOfLabour_EntityActionsChanged;
				}
				DepartmentOfDefense departmentOfDefense = this.privatePlayerEmpire.GetAgency<DepartmentOfDefense>();
				if (departmentOfDefense != null)
				{
					departmentOfDefense.FleetsCollectionChange -= this.DepartmentOfDefense_FleetsCollectionChange;
				}
				DepartmentOfEducation departmentOfEducation = this.privatePlayerEmpire.GetAgency<DepartmentOfEducation>();
				if (departmentOfEducation != null)
				{
					departmentOfEducation.ActiveHeroesCollectionChange -= this.DepartmentOfEducation_ActiveHeroesCollectionChange;
				}
			}
			this.privatePlayerEmpire = value;
			if (this.privatePlayerEmpire != null)
			{
				DepartmentOfLabour departmentOfLabour = this.privatePlayerEmpire.GetAgency<DepartmentOfLabour>();
				if (departmentOfLabour != null)
				{
					departmentOfLabour.EntityActionsChanged += this.DepartmentOfLabour_EntityActionsChanged;
				}
				DepartmentOfDefense departmentOfDefense = this.privatePlayerEmpire.GetAgency<DepartmentOfDefense>();
				if (departmentOfDefense != null)
				{
					departmentOfDefense.FleetsCollectionChange += this.DepartmentOfDefense_FleetsCollectionChange;
				}
				DepartmentOfEducation departmentOfEducation = this.privatePlayerEmpire.GetAgency<DepartmentOfEducation>();
				if (departmentOfEducation != null)
				{
					departmentOfEducation.ActiveHeroesCollectionChange += this.DepartmentOfEducation_ActiveHeroesCollectionChange;
				}
			}
		}
	}

	/// <summary>
	/// Held as a weak reference. The setter unsubscribes from the old target only if it is still
	/// alive, then subscribes to the new one if alive, so assigning null (as OnGameReleasing does)
	/// detaches both handlers.
	/// </summary>
	public Amplitude.WeakReference<IEndTurnService> EndTurnService
	{
		get
		{
			return this.privateEndTurnService;
		}
		set
		{
			if (this.privateEndTurnService != null && this.privateEndTurnService.Target != null)
			{
				this.privateEndTurnService.Target.GameClientStateChange -= this.IEndTurnService_GameClientStateChange;
				this.privateEndTurnService.Target.EndTurnTimeChanged -= this.IEndTurnService_EndTurnTimeChanged;
			}
			this.privateEndTurnService = value;
			if (this.privateEndTurnService != null && this.privateEndTurnService.Target != null)
			{
				this.privateEndTurnService.Target.GameClientStateChange += this.IEndTurnService_GameClientStateChange;
				this.privateEndTurnService.Target.EndTurnTimeChanged += this.IEndTurnService_EndTurnTimeChanged;
			}
		}
	}

	/// <summary>
	/// Assigned in OnGameCreated only for non-single-player sessions, so in single-player it stays
	/// null and sync status stays at the initial Unset display.
	/// </summary>
	public Amplitude.WeakReference<ISynchronizationService> SynchronizationService
	{
		get
		{
			return this.privateSynchronizationService;
		}
		set
		{
			if (this.privateSynchronizationService != null && this.privateSynchronizationService.Target != null)
			{
				this.privateSynchronizationService.Target.SynchronizationStateChanged -= this.ISynchronizationService_SynchronizationStateChanged;
			}
			this.privateSynchronizationService = value;
			if (this.privateSynchronizationService != null && this.privateSynchronizationService.Target != null)
			{
				this.privateSynchronizationService.Target.SynchronizationStateChanged += this.ISynchronizationService_SynchronizationStateChanged;
			}
		}
	}

	/// <summary>
	/// Its OnChange only marks the window Dirty; its player list also sizes the competitor table,
	/// which is why OnGameCreated assigns it before binding the slots.
	/// </summary>
	public Amplitude.WeakReference<IPlayerRepositoryService> PlayerRepositoryService
	{
		get
		{
			return this.privatePlayerRepositoryService;
		}
		set
		{
			if (this.privatePlayerRepositoryService != null && this.privatePlayerRepositoryService.Target != null)
			{
				this.privatePlayerRepositoryService.Target.OnChange -= this.IPlayerRepositoryService_OnChange;
			}
			this.privatePlayerRepositoryService = value;
			if (this.privatePlayerRepositoryService != null && this.privatePlayerRepositoryService.Target != null)
			{
				this.privatePlayerRepositoryService.Target.OnChange += this.IPlayerRepositoryService_OnChange;
			}
		}
	}

	/// <summary>
	/// Drives AreAIsReady through IAIService_CurrentStateChanged, which also sets DirtyFromAI.
	/// </summary>
	public Amplitude.WeakReference<IAIClientService> AIService
	{
		get
		{
			return this.privateAIService;
		}
		set
		{
			if (this.privateAIService != null && this.privateAIService.Target != null)
			{
				this.privateAIService.Target.CurrentClientStateChanged -= this.IAIService_CurrentStateChanged;
			}
			this.privateAIService = value;
			if (this.privateAIService != null && this.privateAIService.Target != null)
			{
				this.privateAIService.Target.CurrentClientStateChanged += this.IAIService_CurrentStateChanged;
			}
		}
	}

	/// <summary>
	/// Its EventRaised handler reacts to garrison composition changes of the player's empire and to
	/// battle setups.
	/// </summary>
	public Amplitude.WeakReference<IEventService> EventService
	{
		get
		{
			return this.privateEventService;
		}
		set
		{
			if (this.privateEventService != null && this.privateEventService.Target != null)
			{
				this.privateEventService.Target.EventRaised -= this.EventService_EventRaised;
			}
			this.privateEventService = value;
			if (this.privateEventService != null && this.privateEventService.Target != null)
			{
				this.privateEventService.Target.EventRaised += this.EventService_EventRaised;
			}
		}
	}

	/// <summary>
	/// Its SessionChange handler re-reads the session, but playerLobbySlot and gameClient are
	/// derived only once in OnGameCreated.
	/// </summary>
	public Amplitude.WeakReference<ISessionService> SessionService
	{
		get
		{
			return this.privateSessionService;
		}
		set
		{
			if (this.privateSessionService != null && this.privateSessionService.Target != null)
			{
				this.privateSessionService.Target.SessionChange -= this.SessionService_SessionChange;
			}
			this.privateSessionService = value;
			if (this.privateSessionService != null && this.privateSessionService.Target != null)
			{
				this.privateSessionService.Target.SessionChange += this.SessionService_SessionChange;
			}
		}
	}

	public Amplitude.WeakReference<IEncounterRepositoryService> EncounterRepositoryService
	{
		get
		{
			return this.privateEncounterRepositoryService;
		}
		set
		{
			if (this.privateEncounterRepositoryService != null && this.privateEncounterRepositoryService.Target != null)
			{
				this.privateEncounterRepositoryService.Target.EncounterRepositoryChange -= this.EncounterRepositoryService_EncounterRepositoryChange;
			}
			this.privateEncounterRepositoryService = value;
			if (this.privateEncounterRepositoryService != null && this.privateEncounterRepositoryService.Target != null)
			{
				this.privateEncounterRepositoryService.Target.EncounterRepositoryChange += this.EncounterRepositoryService_EncounterRepositoryChange;
			}
		}
	}

	/// <summary>
	/// Unlike most subscriptions here, this one listens to saving status and screen visibility,
	/// which gate the turn label, end-turn availability and request panel toggles.
	/// </summary>
	public Amplitude.WeakReference<IGuiGameWindowService> GuiGameWindowService
	{
		get
		{
			return this.privateGuiGameWindowService;
		}
		set
		{
			if (this.privateGuiGameWindowService != null && this.privateGuiGameWindowService.Target != null)
			{
				this.privateGuiGameWindowService.Target.SavingStatusChanged -= this.IGuiGameWindowService_SavingStatusChanged;
				this.privateGuiGameWindowService.Target.ScreenVisibilityChanged -= this.IGuiGameWindowService_ScreenVisibilityChanged;
			}
			this.privateGuiGameWindowService = value;
			if (this.privateGuiGameWindowService != null && this.privateGuiGameWindowService.Target != null)
			{
				this.privateGuiGameWindowService.Target.SavingStatusChanged += this.IGuiGameWindowService_SavingStatusChanged;
				this.privateGuiGameWindowService.Target.ScreenVisibilityChanged += this.IGuiGameWindowService_ScreenVisibilityChanged;
			}
		}
	}


	/// <summary>
	/// Held as a strong reference rather than a weak one, with the same detach-then-attach setter
	/// pattern; IsPlayerInAlliance depends on it being set.
	/// </summary>
	public IAllianceRepositoryService AllianceRepositeryService 
	{
		get
		{
			return this.privateAllianceRepositeryService;
		}
		set
		{
			if (this.privateAllianceRepositeryService != null)
			{
				this.privateAllianceRepositeryService.OnAllianceCollectionChange -= this.IAllianceRepositoryService_OnAllianceCollectionChange;
			}
			this.privateAllianceRepositeryService = value;
			if (this.privateAllianceRepositeryService != null)
			{
				this.privateAllianceRepositeryService.OnAllianceCollectionChange += this.IAllianceRepositoryService_OnAllianceCollectionChange;
			}
		}
	}

	public ILayerService LayerService
	{
		get
		{
			return this.privateLayerService;
		}
		set
		{
			if (this.privateLayerService != null)
			{
				this.privateLayerService.LayerDescriptorChanged -= this.PrivateLayerService_LayerDescriptorChanged;
			}
			this.privateLayerService = value;
			if (this.privateLayerService != null)
			{
				this.privateLayerService.LayerDescriptorChanged += this.PrivateLayerService_LayerDescriptorChanged;
			}
		}
	}

	public IGuiOptionsService GuiOptionsService
	{
		get
		{
			return this.privateGuiOptionsService;
		}
		set
		{
			if (this.privateGuiOptionsService != null)
			{
				this.privateGuiOptionsService.OptionChanged -= this.GuiOptionsService_OptionChanged;
			}
			this.privateGuiOptionsService = value;
			if (this.privateGuiOptionsService != null)
			{
				this.privateGuiOptionsService.OptionChanged += this.GuiOptionsService_OptionChanged;
			}
		}
	}

	/// <summary>
	/// Returns the formatted failure text when the player is in no alliance; otherwise it returns
	/// the localized hide or show tooltip depending on whether requests are currently visible.
	/// </summary>
	public string RequestToggleTooltipContent
	{
		get
		{
			List<FailureInfo> failureInfos = new List<FailureInfo>();

			if (!this.IsPlayerInAlliance)
			{
				FailureInfo.Add(FailureFlags.RequestEmpireNotInAnAlliance, failureInfos);
			}

			if (failureInfos.Count > 0)
			{
				return Gui.FormatFailureInfos(failureInfos, Gui.Rounding.None);
			}
			return this.CanSeeRequest ? Gui.Localize("%CoordinationToolsButtonRequestsHideTooltip") : Gui.Localize("%CoordinationToolsButtonRequestsShowTooltip");
		}
	}
	/// <summary>
	/// Lazily looks up the "MaxAngle" modifier item on the arc's AgeModifierSet and caches it. If
	/// the lookup fails the assert fires, the field stays null, and the lookup is retried on the
	/// next access.
	/// </summary>
	private AgeModifierItem CommonTimerMaxAngleModifierItem
	{
		get
		{
			if (this.privateCommonTimerMaxAngleModifierItem == null)
			{
				this.privateCommonTimerMaxAngleModifierItem = this.CommonTimerArc.GetComponent<AgeModifierSet>().GetModifierItem("AgePrimitiveArc", "MaxAngle");
				Gui.AssertNotNull(this.privateCommonTimerMaxAngleModifierItem);
			}
			return this.privateCommonTimerMaxAngleModifierItem;
		}
	}
	private AgeModifierItem OvertimeTimerMaxAngleModifierItem
	{
		get
		{
			if (this.privateOvertimeTimerMaxAngleModifierItem == null)
			{
				this.privateOvertimeTimerMaxAngleModifierItem = this.OvertimeTimerArc.GetComponent<AgeModifierSet>().GetModifierItem("AgePrimitiveArc", "MaxAngle");
				Gui.AssertNotNull(this.privateOvertimeTimerMaxAngleModifierItem);
			}
			return this.privateOvertimeTimerMaxAngleModifierItem;
		}
	}
	private AgeModifierItem LastPlayerTimerMaxAngleModifierItem
	{
		get
		{
			if (this.privateLastPlayerTimerMaxAngleModifierItem == null)
			{
				this.privateLastPlayerTimerMaxAngleModifierItem = this.LastPlayerTimerArc.GetComponent<AgeModifierSet>().GetModifierItem("AgePrimitiveArc", "MaxAngle");
				Gui.AssertNotNull(this.privateLastPlayerTimerMaxAngleModifierItem);
			}
			return this.privateLastPlayerTimerMaxAngleModifierItem;
		}
	}
	/// <summary>
	/// Same lazy lookup for the "Alpha" item of the end-turn title; RefreshOutOfTimeAnimations
	/// starts it when entering out-of-time mode and resets it when leaving.
	/// </summary>
	private AgeModifierItem EndTurnTitleAlphaModifierItem
	{
		get
		{
			if (this.privateEndTurnTitleAlphaModifierItem == null)
			{
				this.privateEndTurnTitleAlphaModifierItem = this.EndTurnTitle.GetComponent<AgeModifierSet>().GetModifierItem("AgeTransform", "Alpha");
				Gui.AssertNotNull(this.privateEndTurnTitleAlphaModifierItem);
			}
			return this.privateEndTurnTitleAlphaModifierItem;
		}
	}
	/// <summary>
	/// Same lazy lookup for the players list alpha; SpecificUpdate changes its StartDelay and
	/// CurrentTime to delay the hover fade-in.
	/// </summary>
	private AgeModifierItem PlayersListPanelAlphaModifierItem
	{
		get
		{
			if (this.privatePlayersListPanelAlphaModifierItem == null)
			{
				this.privatePlayersListPanelAlphaModifierItem = this.PlayersListPanel.GetComponent<AgeModifierSet>().GetModifierItem("AgeTransform", "Alpha");
				Gui.AssertNotNull(this.privatePlayersListPanelAlphaModifierItem);
			}
			return this.privatePlayersListPanelAlphaModifierItem;
		}
	}
	#endregion

	/// <summary>
	/// Consumes the EndTurn action only when the shortcut is allowed, the tutorial disabler is not
	/// blocking the button, the end-turn service is alive and it reports the turn can end. In that
	/// case it restores the galaxy cursor first and asks the service to end the turn; any other
	/// action returns false so other handlers can take it.
	/// </summary>
	public bool HandleInput(Amplitude.StaticString inputAction)
	{
		if (inputAction == InputAction.EndTurn)
		{
			if (Gui.GuiGameWindowService.CanEndTurnByShortcut && !this.EndTurnDisabler.IsTargetDisabled() && this.EndTurnService != null && this.EndTurnService.Target != null && this.EndTurnService.Target.CanEndTurn())
			{
				ICursorService service = Amplitude.Unity.Framework.Services.GetService<ICursorService>();
				Gui.AssertNotNull(service);
				// Switches back to GalaxyCursor only if a different cursor is active, so a pending
				// cursor mode (such as a targeting cursor) does not outlive the turn.
				if (service != null && service.CurrentCursor != null && service.CurrentCursor.GetType() != typeof(GalaxyCursor))
				{
					service.ChangeCursor(typeof(GalaxyCursor));
				}
				this.EndTurnService.Target.TryToEndTurn();
				return true;
			}
			return false;
		}
		return false;
	}

	#region Methods
	/// <summary>
	/// Caches the fleets screen and request labels window used by idle-fleet selection and request
	/// gating, disables pixel snapping on the three timer dots, and stores the localization culture
	/// for the clock's default short-time format.
	/// </summary>
	protected override IEnumerator Load()
	{
		yield return base.Load();
		this.fleetsScreen = Gui.GuiService.GetWindow<FleetsScreen>(true);
		this.coordinationRequestLabelsWindow = Gui.GuiService.GetWindow<CoordinationRequestLabelsWindow>(true);

		this.CommonTimerDot.AgeTransform.PixelPerfect = false;
		this.OvertimeTimerDot.AgeTransform.PixelPerfect = false;
		this.LastPlayerTimerDot.AgeTransform.PixelPerfect = false;

		var localizationService = Amplitude.Unity.Framework.Services.GetService<ILocalizationService>();
		this.currentCultureInfo = localizationService.CultureInfo;
	}

	/// <summary>
	/// Clears the references cached by Load before the base unload runs.
	/// </summary>
	protected override void Unload()
	{
		this.currentCultureInfo = null;
		this.fleetsScreen = null;
		this.coordinationRequestLabelsWindow = null;

		base.Unload();
	}

	/// <summary>
	/// Services are awaited one after another, and the order matters. The session, lobby slot and
	/// game client are read right after SessionService is assigned. PlayerRepositoryService must
	/// exist before BindCompetitorOrbitalSlots reads the player list. The alliance, layer and
	/// coordination request services are fetched without waiting, so they may be null if not
	/// registered yet.
	/// </summary>
	protected override IEnumerator OnGameCreated()
	{
		yield return base.OnGameCreated();

		yield return Gui.WaitForServiceThenAssignWeakRef<IEndTurnService>((Amplitude.WeakReference<IEndTurnService> serviceWeakRef) => { this.EndTurnService = serviceWeakRef; });
		yield return Gui.WaitForServiceThenAssignWeakRef<ISessionService>((Amplitude.WeakReference<ISessionService> serviceWeakRef) => { this.SessionService = serviceWeakRef; });
		this.session = (this.SessionService.Target.Session as Session);
		this.playerLobbySlot = Gui.GetPlayerLobbySlot(this.session);
		this.gameClient = (GameClient)this.session.GameClient;
		if (this.session.SessionMode != SessionMode.Single)
		{
			yield return Gui.WaitForServiceThenAssignWeakRef<ISynchronizationService>((Amplitude.WeakReference<ISynchronizationService> serviceWeakRef) => { this.SynchronizationService = serviceWeakRef; });
		}
		yield return Gui.WaitForServiceThenAssignWeakRef<IPlayerRepositoryService>((Amplitude.WeakReference<IPlayerRepositoryService> serviceWeakRef) => { this.PlayerRepositoryService = serviceWeakRef; });
		yield return Gui.WaitForServiceThenAssignWeakRef<IAIClientService>((Amplitude.WeakReference<IAIClientService> serviceWeakRef) => { this.AIService = serviceWeakRef; });
		yield return Gui.WaitForServiceThenAssignWeakRef<IEventService>((Amplitude.WeakReference<IEventService> serviceWeakRef) => { this.EventService = serviceWeakRef; });
		yield return Gui.WaitForServiceThenAssignWeakRef<IEncounterRepositoryService>((Amplitude.WeakReference<IEncounterRepositoryService> serviceWeakRef) => { this.EncounterRepositoryService = serviceWeakRef; });
		yield return Gui.WaitForServiceThenAssignWeakRef<IGuiGameWindowService>((Amplitude.WeakReference<IGuiGameWindowService> serviceWeakRef) => { this.GuiGameWindowService = serviceWeakRef; });
		yield return Gui.WaitForServiceThenAssign<IGuiOptionsService>((service) => { this.GuiOptionsService = service; });
		this.AllianceRepositeryService = Amplitude.Unity.Framework.Services.GetService<IAllianceRepositoryService>();
		this.LayerService = Amplitude.Unity.Framework.Services.GetService<ILayerService>();
		this.coordinationRequestRepositeryService = Amplitude.Unity.Framework.Services.GetService<ICoordinationRequestRepositoryService>();
		
		// Pushes the initial toggle state (false after construction or release) to the request
		// repository so it starts in step with the window.
		this.coordinationRequestRepositeryService.SetRequestToggle(this.CanSeeRequest);
		this.SyncGroup.Visible = this.session.SessionMode != SessionMode.Single;
		
		this.CompetitorsCircularTable.Visible = this.session != null && this.session.SessionMode != SessionMode.Single;
		if (this.CompetitorsCircularTable.Visible)
		{
			this.BindCompetitorOrbitalSlots();
		}
		// With the competitor table shown, the apply-movements and idle-fleet buttons are raised
		// by 16 pixels scaled by the UI upscale factor; at an upscale of 2 that is 32 pixels,
		// otherwise 0.
		this.ApplyMovementsButton.AgeTransform.PixelOffsetBottom = this.CompetitorsCircularTable.Visible ? 16f * AgeUtils.CurrentUpscaleFactor() : 0;

		this.NextIdleFleetButton.AgeTransform.PixelOffsetBottom = this.ApplyMovementsButton.AgeTransform.PixelOffsetBottom;

		// Shows the Unset sync status until the synchronization service reports a state.
		this.RefreshSyncState(SynchronizationState.Unset);

		this.CommonTimerArc.AgeTransform.Visible = false;
		this.OvertimeTimerArc.AgeTransform.Visible = false;
		this.LastPlayerTimerArc.AgeTransform.Visible = false;
		this.PlayersListPanel.OnGameCreated();
		this.PlayersListPanel.Hide(true);
		this.RequestsListPanel.OnGameCreated();
		this.RequestsListPanel.Hide(true);

		this.RequestToggle.State = false;
		this.RequestToggle.Enable = false;

		// The refresh callback is hooked only when the disabler is not yet initialized, and
		// registration happens only once, so a second game in the same client does not register
		// twice.
		if (this.EndTurnDisabler != null)
		{
			if (!this.EndTurnDisabler.Initialized)
			{
				this.EndTurnDisabler.OnRefresh = EndTurnDisabler_OnRefresh;
			}
			if (!this.EndTurnDisabler.IsRegistered)
			{
				this.EndTurnDisabler.Register();
			}
		}

		// The clock sits 40 scaled pixels up with the competitor table shown and 24 without, for
		// example 80 or 48 at an upscale of 2.
		this.RealTimeClockLabel.AgeTransform.PixelOffsetBottom = (this.CompetitorsCircularTable.Visible ? 40f : 24f) * AgeUtils.CurrentUpscaleFactor();
		// The clock coroutine starts only when the option is on; GuiOptionsService_OptionChanged
		// starts or stops it later.
		if (this.GuiOptionsService != null && this.GuiOptionsService.DisplayRealTimeClock)
		{
			updateRealTimeClockCoroutine = StartCoroutine(this.UpdateRealTimeClockCoroutine());
			displayRealTimeClock = true;
		}
		else
		{
			this.displayRealTimeClock = false;
		}
	}

	/// <summary>
	/// Tears down in the reverse direction of OnGameCreated. It stops the clock coroutine and
	/// unregisters the disabler, returns the request toggle to its start-of-game state, and
	/// releases the panels. It then assigns null to every service property so each setter
	/// unsubscribes, unbinds competitor slots, and clears Dirty so no refresh runs against the
	/// released services.
	/// </summary>
	protected override void OnGameReleasing()
	{
		if (this.updateRealTimeClockCoroutine != null)
		{
			StopCoroutine(this.updateRealTimeClockCoroutine);
			this.updateRealTimeClockCoroutine = null;
			this.displayRealTimeClock = false;
		}

		if (this.EndTurnDisabler != null)
		{
			this.EndTurnDisabler.Unregister();
			this.EndTurnDisabler.OnRefresh = null;
		}
		
		//for next game (in the same client) the toggle should be in the same configuration of the start of the game.
		this.RequestToggle.State = false;
		this.RequestToggle.Enable = false;
		this.CanSeeRequest = this.RequestToggle.State;

		this.PlayersListPanel.OnGameReleasing();
		this.RequestsListPanel.OnGameReleasing();

		// Each of these assignments goes through a property setter that removes this window's
		// handlers from the previous service.
		this.SynchronizationService = null;
		this.EndTurnService = null;
		this.PlayerRepositoryService = null;
		this.GuiGameWindowService = null;
		this.EncounterRepositoryService = null;
		this.AIService = null;
		this.EventService = null;
		this.AllianceRepositeryService = null;
		this.coordinationRequestRepositeryService = null;
		this.gameClient = null;
		this.playerLobbySlot = null;
		this.session = null;
		this.SessionService = null;
		this.LayerService = null;
		this.GuiOptionsService = null;
		this.useGlobalTimer = false;

		// Uses the same visibility condition as the binding in OnGameCreated, so slots are unbound
		// only if they were bound.
		if (this.CompetitorsCircularTable.Visible)
		{
			this.UnbindCompetitorOrbitalSlots();
		}

		this.Dirty = false;

		base.OnGameReleasing();
	}

	/// <summary>
	/// Forces a full refresh on show and re-reads the global timer lobby setting, which also
	/// decides whether the real-time clock may show.
	/// </summary>
	protected override void OnBeginShow(bool instant)
	{
		base.OnBeginShow(instant);

		this.Dirty = true;

		if (this.session != null)
		{
			this.RefreshEndTurnTimer();

			this.useGlobalTimer = this.session.GetLobbyData<bool>(LobbyData.GameSettings.GlobalTimer);
			this.GlobalTimerLabel.Visible = this.useGlobalTimer;
		}
	}

	/// <summary>
	/// Clearing the flag ends the PlayCountdownBeeps loop at its next one-second check and lets
	/// out-of-time mode be entered again next time.
	/// </summary>
	protected override void OnEndHide()
	{
		this.inOutOfTimeMode = false;

		base.OnEndHide();
	}

	/// <summary>
	/// Skips all work while the client is releasing or disconnected, because the services read
	/// below may already be gone.
	/// </summary>
	protected override void Refresh()
	{
		if (!this.IsStateTypeValid(Gui.GuiGameWindowService.CurrentGameClientStateType)) 
		{
				return;
		}

		base.Refresh();

		if (this.EndTurnDisabler != null)
		{
			this.EndTurnDisabler.Refresh();
		}
		else
		{
			this.EndTurnButton.AgeTransform.Enable = this.CanEndTurn();
		}
		
		// Apply movements uses the window's CanEndTurn, which also excludes eliminated empires and
		// saving, not just the service's answer.
		this.UpdateApplyMovementsButton(this.CanEndTurn());
		this.TurnLabel.Text = (this.EndTurnService.Target.Turn + 1).ToString();
		this.TurnLabel.Visible = !Gui.GuiGameWindowService.IsSaving;

		this.RefreshEndTurnTimer();
		this.RefreshEndTurnLabel();
		this.RefreshRequest();

		// Each competitor slot refreshes itself. Unready slots are collected, and slots that are
		// ready again stop blinking. During the main or finished turn states, a slot starts
		// blinking only when it is the single unready one. For example, with five players and one
		// still playing, that player blinks; with two still playing, no new blink starts.
		if (this.CompetitorsCircularTable.Visible)
		{
			this.unreadySlots.Clear();
			foreach (CompetitorOrbitalSlot competitorOrbitalSlot in this.CompetitorsCircularTable.GetChildren<CompetitorOrbitalSlot>(true))
			{

				competitorOrbitalSlot.Refresh();
				
				if (competitorOrbitalSlot.UnreadyIcon.Visible)
				{
					this.unreadySlots.Add(competitorOrbitalSlot);
				}
				else if (competitorOrbitalSlot.BlinkingModifierSet.ModifiersRunning)
				{
					competitorOrbitalSlot.BlinkingModifierSet.ResetModifiers(true, true);
				}
			}

			if (Gui.GuiGameWindowService.CurrentGameClientStateType == typeof(GameClientState_Turn_Main) ||
				Gui.GuiGameWindowService.CurrentGameClientStateType == typeof(GameClientState_Turn_Finished))
			{
				if (this.unreadySlots.Count == 1)
				{
					this.unreadySlots[0].BlinkingModifierSet.StartModifiers(true);
				}
			}
		}

		// The clock is shown only when no global timer occupies that place, the clock option is
		// on, and no save is in progress.
		this.RealTimeClockLabel.Visible = !this.useGlobalTimer && this.displayRealTimeClock && !Gui.GuiGameWindowService.IsSaving;
	}

	/// <summary>
	/// Runs every frame while shown. It treats the end-turn button as a circle: the cursor counts
	/// as hovering when its distance to the button centre is under half the width (within 50 pixels
	/// for a 100-pixel-wide button). Hover shows the players list after the delay, and leaving
	/// hides it at once.
	/// </summary>
	protected override void SpecificUpdate()
	{
		base.SpecificUpdate();

		if (!this.Shown)
		{
			return;
		}

		if ((AgeManager.Instance.Cursor - this.EndTurnButton.AgeTransform.GetGlobalPosition().center).magnitude < this.EndTurnButton.AgeTransform.Width / 2f)
		{
			this.PlayersListPanelAlphaModifierItem.StartDelay = DelayBeforeShowingPlayersListPanel;
			this.PlayersListPanel.Show();
		}
		else
		{
			this.PlayersListPanelAlphaModifierItem.StartDelay = 0f;
			this.PlayersListPanel.Hide();
			this.PlayersListPanelAlphaModifierItem.CurrentTime -= 1;
		}

		// The global timer label is recomputed every frame because its text is derived from
		// elapsed time, not from an event.
		if (this.useGlobalTimer)
			this.RefreshGlobalTimer();

		this.RefreshTimersDots();
		this.RefreshOutOfTimeAnimations();
	}

	/// <summary>
	/// Re-reads the current session from the service whenever it changes.
	/// </summary>
	protected virtual void SessionService_SessionChange(object sender, SessionChangeEventArgs e)
	{
		this.session = (this.SessionService.Target.Session as Session);
	}

	/// <summary>
	/// Plays the countdown sound once per second for as long as out-of-time mode lasts;
	/// RefreshOutOfTimeAnimations starts one instance per entry into the mode.
	/// </summary>
	protected virtual IEnumerator PlayCountdownBeeps()
	{
		while (this.inOutOfTimeMode)
		{
			Gui.PlaySound(502788058u);
			yield return Amplitude.Coroutine.WaitForSeconds(1f);
		}
	}
	#endregion

	#region Private Methods

	/// <summary>
	/// Filled in place by FleetsScreen.GetIdleFleets and then sorted with idleFleetsComparer, so
	/// cycling follows a stable node-then-GUID order.
	/// </summary>
	private List<Fleet> idleFleets = new List<Fleet>();
	private IdleFleetsComparer idleFleetsComparer = new IdleFleetsComparer();
	/// <summary>
	/// -1 matches no real minute, so the first clock tick always writes the label; resetting it to
	/// -1 forces a rewrite after a format change.
	/// </summary>
	private int lastRealTimeMinute = -1;
	private GameTimerType currentTimerType = GameTimerType.None;
	private List<CompetitorOrbitalSlot> unreadySlots = new List<CompetitorOrbitalSlot>();

	private CoordinationRequestLabelsWindow coordinationRequestLabelsWindow;
	private FleetsScreen fleetsScreen;
	/// <summary>
	/// Cursor into idleFleets, advanced before use by GetNextIdleFleet and wrapped to 0 when it
	/// reaches the list count.
	/// </summary>
	private int nextIdleFleetId;
	private Session session;
	private LobbySlot playerLobbySlot;
	private GameClient gameClient;
	private bool useGlobalTimer;
	/// <summary>
	/// Duration and end time (in Game.Time units) of the timer currently running, as last reported
	/// by EndTurnTimeChanged.
	/// </summary>
	private double currentTimerDuration;
	private double currentTimerEndTime;
	/// <summary>
	/// Duration of the most recent common (None-type) timer. It scales the last-player arc and the
	/// overtime share of the circle after the timer type has changed.
	/// </summary>
	private double commonTimerDuration;
	private Empire privatePlayerEmpire;
	private Amplitude.WeakReference<IEndTurnService> privateEndTurnService;
	private Amplitude.WeakReference<ISynchronizationService> privateSynchronizationService;
	private Amplitude.WeakReference<IPlayerRepositoryService> privatePlayerRepositoryService;
	private Amplitude.WeakReference<IAIClientService> privateAIService;
	private Amplitude.WeakReference<ISessionService> privateSessionService;
	private Amplitude.WeakReference<IEventService> privateEventService;
	private Amplitude.WeakReference<IEncounterRepositoryService> privateEncounterRepositoryService;
	private Amplitude.WeakReference<IGuiGameWindowService> privateGuiGameWindowService;
	private IAllianceRepositoryService privateAllianceRepositeryService;
	private ICoordinationRequestRepositoryService coordinationRequestRepositeryService;
	private ILayerService privateLayerService;
	private IGuiOptionsService privateGuiOptionsService;
	private AgeModifierItem privateCommonTimerMaxAngleModifierItem;
	private AgeModifierItem privateOvertimeTimerMaxAngleModifierItem;
	private AgeModifierItem privateLastPlayerTimerMaxAngleModifierItem;
	private AgeModifierItem privateEndTurnTitleAlphaModifierItem;
	private AgeModifierItem privatePlayersListPanelAlphaModifierItem;

	/// <summary>
	/// True while the red countdown presentation and beeps are active; set and cleared by
	/// RefreshOutOfTimeAnimations and cleared on hide.
	/// </summary>
	private bool inOutOfTimeMode;

	private UnityEngine.Coroutine updateRealTimeClockCoroutine;
	private CultureInfo currentCultureInfo;
	private bool displayRealTimeClock;

	/// <summary>
	/// Checks the wall clock once per real-time second, so it is unaffected by Unity's time scale.
	/// It rewrites the label only when the minute changes. "12h" and "24h" use fixed invariant
	/// formats; any other setting uses the culture's short time pattern ("t").
	/// </summary>
	private IEnumerator UpdateRealTimeClockCoroutine()
	{
		while (true)
		{
			var now = DateTime.Now;
			if (now.Minute != this.lastRealTimeMinute)
			{
				this.lastRealTimeMinute = now.Minute;
				if (this.GuiOptionsService.RealTimeClockFormat == "12h")
				{
					this.RealTimeClockLabel.Text = now.ToString("hh:mm tt", CultureInfo.InvariantCulture);
				}
				else if (this.GuiOptionsService.RealTimeClockFormat == "24h")
				{
					this.RealTimeClockLabel.Text = now.ToString("HH:mm", CultureInfo.InvariantCulture);
				}
				else
				{
					this.RealTimeClockLabel.Text = now.ToString("t", this.currentCultureInfo);
				}
			}

			yield return new WaitForSecondsRealtime(1.0f);
		}
	}

	/// <summary>
	/// Chooses the polar layout from the player count, creates one child per player, binds each
	/// child to its player through RefreshCompetitorOrbitalSlot, then resets all child modifiers so
	/// the slots start from their initial animation state.
	/// </summary>
	private void BindCompetitorOrbitalSlots()
	{
		IList<Player> playersList = this.PlayerRepositoryService.Target.AsReadOnlyList();
		if (playersList.Count <= CompetitorThresholdForPolarAngle)
		{
			this.CompetitorsCircularTable.PolarStartAngle = CompetitorCircularTablePolarStartAngleMin;
			this.CompetitorsCircularTable.PolarSpacing = CompetitorCircularTablePolarSpacingMin;
		}
		else
		{
			this.CompetitorsCircularTable.PolarStartAngle = CompetitorCircularTablePolarStartAngleMax;
			this.CompetitorsCircularTable.PolarSpacing = CompetitorCircularTablePolarSpacingMax;
		}
		this.CompetitorsCircularTable.ReserveChildren(playersList.Count, CompetitorOrbitalPrefab, "Competitor");
		this.CompetitorsCircularTable.RefreshChildrenIList(playersList, RefreshCompetitorOrbitalSlot);
		this.CompetitorsCircularTable.ResetAllModifiers(false, false, true);
	}

	/// <summary>
	/// Unbinds every competitor slot, including hidden children, so slots release their players
	/// when the game ends.
	/// </summary>
	private void UnbindCompetitorOrbitalSlots()
	{
		foreach (CompetitorOrbitalSlot competitorOrbitalSlot in this.CompetitorsCircularTable.GetChildren<CompetitorOrbitalSlot>(true))
		{
			competitorOrbitalSlot.Unbind();
		}
	}

	/// <summary>
	/// Per-item callback for RefreshChildrenIList; children without a CompetitorOrbitalSlot
	/// component are skipped.
	/// </summary>
	private void RefreshCompetitorOrbitalSlot(AgeTransform item, Player player, int index)
	{
		CompetitorOrbitalSlot competitorOrbitalSlot = item.GetComponent<CompetitorOrbitalSlot>();
		if (competitorOrbitalSlot != null)
		{
			competitorOrbitalSlot.Bind(player, this.CompetitorsCircularTable);
		}
	}

	/// <summary>
	/// Disables the button outright when the turn cannot end; otherwise it enables it only if the
	/// player's transportation agency counts at least one movable fleet.
	/// </summary>
	private void UpdateApplyMovementsButton(bool canEndTurn)
	{
		if (!canEndTurn)
		{
			this.ApplyMovementsButton.Enable = false;
			return;
		}
		DepartmentOfTransportation agency = this.PlayerEmpire.GetAgency<DepartmentOfTransportation>();
		int numberOfMovableFleets = agency.GetNumberOfMovableFleets();
		this.ApplyMovementsButton.Enable = (numberOfMovableFleets > 0);
	}

	/// <summary>
	/// Rebuilds and sorts the idle fleet list, then updates the count label, for example 3 for
	/// three fleets and "9+" for twelve. It selects fleetToSelect only if that fleet is still idle,
	/// enables the button when the list is non-empty, stops the blink when the list is empty, and
	/// starts it when fleets exist and it is not already running.
	/// </summary>
	private void UpdateIdleFleetsCollectionAndButton(Fleet fleetToSelect = null)
	{
		if (this.PlayerEmpire == null)
			return;

		FleetsScreen.GetIdleFleets(this.PlayerEmpire, ref this.idleFleets);
		this.idleFleets.Sort(this.idleFleetsComparer);
		bool hasIdleFleets = this.idleFleets.Count > 0;
		if (this.idleFleets.Count < 10)
			this.IdleFleetsCountLabel.Text = this.idleFleets.Count.ToString();
		else
			this.IdleFleetsCountLabel.Text = "9+";

		if (fleetToSelect != null && this.idleFleets.Contains(fleetToSelect))
			this.SelectIdleFleet(fleetToSelect);

		this.IdleFleetsCountLabel.Visible = hasIdleFleets;
		this.NextIdleFleetButton.Enable = hasIdleFleets;

		if (!hasIdleFleets)
		{
			this.NextIdleFleetBlinkingAnimation.ResetModifiers(false, true);
			this.IdleFleetsCountLabel.AgeModifierSet.ResetModifiers(false, true);
		}

		if (!this.NextIdleFleetBlinkingAnimation.ModifiersRunning && hasIdleFleets)
		{
			this.NextIdleFleetBlinkingAnimation.StartModifiers(true);
			this.IdleFleetsCountLabel.AgeModifierSet.StartModifiers(true);
		}

	}

	/// <summary>
	/// Outside the main and finished turn states, it forgets the timer type and pauses and hides
	/// all three arcs. Otherwise it computes the time left from the stored end time and shows one
	/// arc per active timer type, then re-places the dots.
	/// </summary>
	private void RefreshEndTurnTimer()
	{
		if (this.session == null)
		{
			Gui.LogError("Could not find any session while refreshing the end turn timer.");
			return;
		}

		Type currentGcsType = Gui.GuiGameWindowService.CurrentGameClientStateType;
		if (currentGcsType != typeof(GameClientState_Turn_Main)
			&& currentGcsType != typeof(GameClientState_Turn_Finished))
		{
			this.currentTimerType = GameTimerType.None;
			this.LastPlayerTimerMaxAngleModifierItem.PauseAnimation();
			this.OvertimeTimerMaxAngleModifierItem.PauseAnimation();
			this.CommonTimerMaxAngleModifierItem.PauseAnimation();

			this.LastPlayerTimerArc.AgeTransform.Visible = false;
			this.OvertimeTimerArc.AgeTransform.Visible = false;
			this.CommonTimerArc.AgeTransform.Visible = false;
		}
		else
		{
			double timeLeft = this.currentTimerEndTime - Game.Time;

			// The last-player arc spans the remaining time as a share of the last common timer: 30
			// seconds left of a 120-second common timer gives 90 degrees. It falls back to a full
			// circle when no common duration is known.
			this.LastPlayerTimerArc.AgeTransform.Visible = (this.currentTimerType == GameTimerType.LastPlayer && timeLeft > 0);
			if (this.LastPlayerTimerArc.AgeTransform.Visible)
			{
				float maxAngle = 360;
				if (this.commonTimerDuration > 0)
				{
					maxAngle = 360f * (float)(timeLeft / this.commonTimerDuration);
				}
				this.RefreshTimerAnimation(this.LastPlayerTimerMaxAngleModifierItem, maxAngle, 0, (float)this.currentTimerDuration, (float)timeLeft, true);
			}

			// The overtime arc shows while an overtime timer runs, or during the common timer when
			// overtime mode is on and this player's slot still has overtime left.
			this.OvertimeTimerArc.AgeTransform.Visible =
					(this.currentTimerType == GameTimerType.Overtime && timeLeft > 0) ||
					(this.currentTimerType == GameTimerType.None
						 && this.session.GetLobbyData<bool>(LobbyData.GameSettings.OvertimeMode, false)
						 && this.playerLobbySlot.OvertimeGameTimer > 0);

			if (this.OvertimeTimerArc.AgeTransform.Visible)
			{
				if (currentGcsType == typeof(GameClientState_Turn_Main))
				{
					// Overtime takes its share of the full circle: 60 seconds of overtime plus a
					// 120-second common timer gives 360 × 60 / 180 = 120 degrees.
					float overtimeMaxAngle = 360f * (float)(this.playerLobbySlot.OvertimeGameTimer / (this.playerLobbySlot.OvertimeGameTimer + this.commonTimerDuration));
					this.OvertimeTimerArc.MinAngle = 0f;
					this.OvertimeTimerArc.MaxAngle = overtimeMaxAngle;
					if (this.currentTimerType == GameTimerType.Overtime)
					{
						this.RefreshTimerAnimation(this.OvertimeTimerMaxAngleModifierItem, overtimeMaxAngle, 0, (float)this.currentTimerDuration, (float)timeLeft, true);
					}
				}
				else if (currentGcsType == typeof(GameClientState_Turn_Finished))
				{
					this.OvertimeTimerMaxAngleModifierItem.PauseAnimation();
				}
			}

			this.CommonTimerArc.AgeTransform.Visible = (this.currentTimerType == GameTimerType.None && timeLeft > 0);
			if (this.CommonTimerArc.AgeTransform.Visible)
			{
				// The common arc starts where the overtime arc ends (120 degrees in the example
				// above) and runs to 360, so the two arcs together form one circle.
				float commonMinAngle = this.OvertimeTimerArc.AgeTransform.Visible ? this.OvertimeTimerArc.MaxAngle : 0f;
				this.CommonTimerArc.MinAngle = commonMinAngle;
				this.CommonTimerArc.MaxAngle = 360f;
				this.RefreshTimerAnimation(this.CommonTimerMaxAngleModifierItem, 360f, commonMinAngle, (float)this.currentTimerDuration, (float)timeLeft, true);
			}
		}
		this.RefreshTimersDots();
	}

	/// <summary>
	/// Sets the animated MaxAngle to run between minAngle and maxAngle over the full timer
	/// duration. It then starts it in reverse and jumps CurrentTime to the time left, so a refresh
	/// part way through resumes from the current point instead of restarting. For example, a
	/// 120-second timer refreshed with 45 seconds left resumes at 45.
	/// </summary>
	private void RefreshTimerAnimation(AgeModifierItem timerMaxAngleModifierItem, float maxAngle, float minAngle, float duration, float timeLeft, bool startAnimation)
	{
		timerMaxAngleModifierItem.SetValue(0, minAngle);
		timerMaxAngleModifierItem.SetValue(1, maxAngle);
		timerMaxAngleModifierItem.Duration = duration;
		if (startAnimation)
		{
			timerMaxAngleModifierItem.StartAnimationReverse();
			timerMaxAngleModifierItem.CurrentTime = timeLeft;
		}
	}

	/// <summary>
	/// Chooses the title key and animations from the client state. The finished state shows the
	/// waiting title with a running title animation. The main and launched states show the main
	/// title with animations reset. Any other state shows the ending animation, started once when
	/// it first becomes visible.
	/// </summary>
	private void RefreshEndTurnLabel()
	{
		var currentGameClientStateType = Gui.GuiGameWindowService.CurrentGameClientStateType;
		if (currentGameClientStateType == typeof(GameClientState_Turn_Finished))
		{
			this.EndTurnTitle.Text = "%EndTurnWaitingTitle";
			this.EndingTurnAnimation.Visible = false;
			this.EndingTurnAnimation.ResetAllModifiers(true, false, true);
			this.ChampagneCap.AgeTransform.ResetAllModifiers(true, false, true);
			this.FourTriangles.AgeTransform.ResetAllModifiers(true, false, true);
			if (!this.EndTurnTitle.AgeTransform.ModifiersRunning)
			{
				this.EndTurnTitle.AgeTransform.StartAllModifiers(true, false);
			}
		}
		else if (currentGameClientStateType == typeof(GameClientState_Turn_Main) ||
						 currentGameClientStateType == typeof(GameClientState_GameLaunchedAndReady))
		{
			this.EndTurnTitle.Text = "%EndTurnMainTitle";
			this.EndingTurnAnimation.Visible = false;
			this.EndingTurnAnimation.ResetAllModifiers(true, false, true);
			this.ChampagneCap.AgeTransform.ResetAllModifiers(true, false, true);
			this.FourTriangles.AgeTransform.ResetAllModifiers(false, false, true);
			this.EndTurnTitle.AgeTransform.ResetAllModifiers(true, false, true);
		}
		else
		{
			// At the start of a new turn, both turn-ended animations are restarted from their
			// initial state and a sound is played once per refresh in this state.
			if (currentGameClientStateType == typeof(GameClientState_Turn_Begin))
			{
				this.TurnEndedAnimation1.ResetAllModifiers(true, false, true);
				this.TurnEndedAnimation1.StartAllModifiers(true, false);
				this.TurnEndedAnimation2.ResetAllModifiers(true, false, true);
				this.TurnEndedAnimation2.StartAllModifiers(true, false);
				Gui.PlaySound(2577026333u);
				this.EndTurnTitle.Text = "%EndTurnStartingTitle";
			}
			else
			{
				this.EndTurnTitle.Text = "%EndTurnEndingTitle";
			}
			if (!this.EndingTurnAnimation.Visible)
			{
				this.EndingTurnAnimation.Visible = true;
				this.EndingTurnAnimation.StartAllModifiers(true, false);
				this.ChampagneCap.AgeTransform.StartAllModifiers(true, false);
			}
			this.EndTurnTitle.AgeTransform.ResetAllModifiers(true, false, true);
		}
		this.EndTurnTitle.Visible = !Gui.GuiGameWindowService.IsSaving;
	}

	/// <summary>
	/// Formats the remaining global time, clamped at zero, with the coarsest non-zero unit. For
	/// example, 3725 seconds gives 1 hour and 2 minutes with the hours format, 125 seconds gives 2
	/// minutes, and 42 seconds gives 42 seconds.
	/// </summary>
	private void RefreshGlobalTimer()
	{
		if (this.gameClient == null)
		{
			Gui.LogError("Could not find any game client while refreshing the global timer.");
			return;
		}

		double remainingDuration = Math.Max(this.gameClient.GlobalGameTimer.Duration - this.gameClient.GlobalGameTimer.ElapsedTime, 0.0);
		int hours = (int)(remainingDuration / 3600.0);
		int minutes = (int)((remainingDuration % 3600.0) / 60.0);
		int seconds = (int)(remainingDuration % 60.0);
		if (hours > 0)
		{
			this.GlobalTimerLabel.Text = Gui.Localize("%GlobalTimerFormatWithHours", hours, minutes);
		}
		else if (minutes > 0)
		{
			this.GlobalTimerLabel.Text = Gui.Localize("%GlobalTimerFormatWithMinutes", minutes);
		}
		else
		{
			this.GlobalTimerLabel.Text = Gui.Localize("%GlobalTimerFormatWithSeconds", seconds);
		}
		this.GlobalTimerLabel.Visible = !Gui.GuiGameWindowService.IsSaving;
	}

	/// <summary>
	/// Moves each visible dot to the current end angle of its arc so the dot tracks the animated
	/// edge.
	/// </summary>
	private void RefreshTimersDots()
	{
		if (this.CommonTimerArc.AgeTransform.Visible)
		{
			this.CommonTimerDot.AgeTransform.SetPolarCoordinates(this.CommonTimerArc.MaxAngle);
		}
		if (this.OvertimeTimerArc.AgeTransform.Visible)
		{
			this.OvertimeTimerDot.AgeTransform.SetPolarCoordinates(this.OvertimeTimerArc.MaxAngle);
		}
		if (this.LastPlayerTimerArc.AgeTransform.Visible)
		{
			this.LastPlayerTimerDot.AgeTransform.SetPolarCoordinates(this.LastPlayerTimerArc.MaxAngle);
		}
	}

	/// <summary>
	/// Leaving the main turn state restores the normal tints, stops the FourTriangles animation and
	/// resets the title alpha, once per exit.
	/// </summary>
	private void RefreshOutOfTimeAnimations()
	{
		Type currentGameClientStateType = Gui.GuiGameWindowService.CurrentGameClientStateType;
		if (currentGameClientStateType != typeof(GameClientState_Turn_Main))
		{
			if (this.inOutOfTimeMode)
			{
				this.inOutOfTimeMode = false;
				this.CommonTimerArc.TintColor = greenColor;
				this.CommonTimerDot.TintColor = greenColor;
				this.OvertimeTimerArc.TintColor = blueColor;
				this.OvertimeTimerDot.TintColor = blueColor;
				this.FourTriangles.TintColor = this.ChampagneCap.TintColor;
				this.FourTriangles.AgeTransform.ResetAllModifiers(false, false, true);
				this.EndTurnTitleAlphaModifierItem.Reset(false);
			}
		}
		else
		{
			// In the main turn, no out-of-time effect applies while the timer type is None.
			if (this.currentTimerType == GameTimerType.None)
			{
				return;
			}
			double timeLeft = this.currentTimerEndTime - Game.Time;
			if (this.CommonTimerArc.AgeTransform.Visible && this.OvertimeTimerArc.AgeTransform.Visible)
			{
				timeLeft += this.playerLobbySlot.OvertimeGameTimer;
			}
			// The mode is entered when the last-player arc shows or fewer than 10 seconds remain,
			// for example 9 seconds left on an overtime timer. The flag makes the tint change,
			// animations and beep coroutine happen once per entry.
			if (this.LastPlayerTimerArc.AgeTransform.Visible || timeLeft < 10)
			{
				if (!this.inOutOfTimeMode)
				{
					this.inOutOfTimeMode = true;
					this.CommonTimerArc.TintColor = redColor;
					this.CommonTimerDot.TintColor = redColor;
					this.OvertimeTimerArc.TintColor = redColor;
					this.OvertimeTimerDot.TintColor = redColor;
					this.FourTriangles.TintColor = redColor;
					this.FourTriangles.AgeTransform.StartAllModifiers(true, false);
					this.EndTurnTitleAlphaModifierItem.StartAnimation();
					Amplitude.Unity.UnityCoroutine.StartCoroutine(this, this.PlayCountdownBeeps(), Gui.CoroutineExceptionCb);
				}
			}
		}
	}

	/// <summary>
	/// Looks up a GUI element keyed by the state name, for example "SyncStatusChecksumMismatch",
	/// and uses its description and colour. States without an element fall back to a fixed text and
	/// a black icon.
	/// </summary>
	private void RefreshSyncState(SynchronizationState state)
	{
		string syncStatusLocalizationKey = "SyncStatus" + state.ToString();
		ExtendedGuiElement syncStatusGuiElement = Gui.GetExtendedGuiElement(syncStatusLocalizationKey);
		if (syncStatusGuiElement != null)
		{
			this.SyncTooltip.Content = syncStatusGuiElement.Description;
			this.SyncIcon.TintColor = syncStatusGuiElement.Color;
		}
		else
		{
			this.SyncTooltip.Content = "Unknown multiplayer status";
			this.SyncIcon.TintColor = Color.black;
		}
		this.DesyncButton.Enable = state == SynchronizationState.ChecksumMismatch && this.session != null && this.session.IsHosting;
	}

	/// <summary>
	/// Recomputes the request toggle from alliance membership: outside an alliance it is disabled,
	/// turned off, and the panel toggles are disabled. Panel toggles are re-enabled only when the
	/// current layer allows request labels, the player is allied, and no full screen is open.
	/// CanSeeRequest and the repository then follow the toggle, and the panel is hidden if the
	/// player has left the alliance.
	/// </summary>
	private void RefreshRequest()
	{
		if (!this.IsPlayerInAlliance)
		{
			this.RequestToggle.Enable = false;
			this.RequestToggle.State = false;
			this.RequestsListPanel.ChangeEnableToggles(false);
		}
		else
		{
			this.RequestToggle.Enable = true;
		}

		if (this.coordinationRequestLabelsWindow != null && this.coordinationRequestLabelsWindow.CanShowRequestsDependingOnLayer(this.LayerService.LayerDescriptorCurrent) && this.IsPlayerInAlliance && !this.privateGuiGameWindowService.Target.IsAnyScreenVisible)
		{
			this.RequestsListPanel.ChangeEnableToggles(true);
		}
     
		this.CanSeeRequest = this.RequestToggle.State;
		this.coordinationRequestRepositeryService.SetRequestToggle(this.CanSeeRequest);
		this.ToggleIconCrossed.Visible = !this.RequestToggle.Enable || !this.RequestToggle.State;

		this.RefreshToggleRequestTooltip();
		//Hide the panel when someone leave the alliance
		if (!IsPlayerInAlliance && this.RequestsListPanel.Shown)
		{
			this.RequestsListPanel.Hide();
		}
	}

	/// <summary>
	/// Releases the tooltip's previous data before assigning the new content, then rebuilds the
	/// tooltips of the panel's own toggles.
	/// </summary>
	private void RefreshToggleRequestTooltip()
	{
		this.RequestToggle.AgeTransform.AgeTooltip.ReleaseData();
		this.RequestToggle.AgeTransform.AgeTooltip.Content = this.RequestToggleTooltipContent;

		this.RequestsListPanel.BuildToggleTooltips();
	}

	/// <summary>
	/// Button callback that matches the keyboard shortcut path: it restores the galaxy cursor, then
	/// asks the end-turn service to end the turn if the service is still alive.
	/// </summary>
	private void OnEndTurnCb()
	{
		ICursorService service = Amplitude.Unity.Framework.Services.GetService<ICursorService>();
		Gui.AssertNotNull(service);
		if (service != null && service.CurrentCursor != null && service.CurrentCursor.GetType() != typeof(GalaxyCursor))
		{
			service.ChangeCursor(typeof(GalaxyCursor));
		}
		if (this.EndTurnService != null && this.EndTurnService.Target != null)
		{
			this.EndTurnService.Target.TryToEndTurn();
		}
	}

	/// <summary>
	/// Asks for confirmation before leaving for the lobby after a desync; the answer is handled by
	/// OnReturnToLobbyConfirmed.
	/// </summary>
	private void OnDesyncStatusClickCb()
	{
		Gui.GuiService.ShowMessage("%ReturnToLobbyAfterDesyncDescription", MessageBoxType.INFORMATIVE, new MessageBoxResultEventArgs.EventHandler(OnReturnToLobbyConfirmed), "%ReturnToLobbyAfterDesyncTitle", "%MessageBoxValidateTitle", "%MessageBoxCancelTitle", null);
	}

	/// <summary>
	/// On confirmation, this client marks itself not ready and writes the Rematch sync state into
	/// the lobby data; cancelling or having no session changes nothing.
	/// </summary>
	private void OnReturnToLobbyConfirmed(object sender, MessageBoxResultEventArgs e)
	{
		if (e.Result == MessageBoxResult.Ok && this.session != null)
		{
			this.session.SetLobbyData(LobbyData.Ready, false);
			this.session.SetLobbyData(LobbyData.GameSyncState, SynchronizationState.Rematch.ToString());
		}
	}

	private void OnGameMenuCb(GameObject control)
	{
		Gui.GuiService.ShowWindow<GameMenuModalWindow>(false);
	}

	/// <summary>
	/// Flips the request panel's visibility on every call. Only when the sender carries both a
	/// toggle and a tooltip component does it copy the toggle state into CanSeeRequest, the
	/// repository, the tooltip and the crossed icon.
	/// </summary>
	private void OnToggleRequestCb(GameObject obj)
	{
		if (this.RequestsListPanel.AgeTransform.Visible)
		{
			this.RequestsListPanel.Hide();
		}
		else
		{
			this.RequestsListPanel.Show();
		}
		if (obj != null)
		{
			if (obj.GetComponent<AgeControlToggle>() != null && obj.GetComponent<AgeTooltip>() != null)
			{
				this.CanSeeRequest = this.RequestToggle.State;
				this.RefreshToggleRequestTooltip();
				this.coordinationRequestRepositeryService.SetRequestToggle(this.CanSeeRequest);
				this.ToggleIconCrossed.Visible = !this.CanSeeRequest;
			
			}
		}
	}

	/// <summary>
	/// Posts one order asking the server to move all idle fleets of the player's empire; the
	/// button's enabled state is decided in UpdateApplyMovementsButton.
	/// </summary>
	private void OnApplyMovementsCb(GameObject control)
	{
		Empire playerEmpire = Gui.PlayerEmpire;
		Order order = new OrderMoveIdleFleets(playerEmpire.Index);
		playerEmpire.PlayerControllers.Client.PostOrder(order);
	}

	private void OnNextIdleFleetCb(GameObject control)
	{
		this.SelectIdleFleet(this.GetNextIdleFleet());
	}

	/// <summary>
	/// Advances before reading. With fleets [A, B, C] and the cursor at 0, the next call returns B;
	/// from 2 it wraps to A. With a single fleet it always returns that fleet, and with none it
	/// returns null.
	/// </summary>
	private Fleet GetNextIdleFleet()
	{
		if (this.idleFleets.Count < 1)
		{
			return null;
		}
		this.nextIdleFleetId++;
		if (this.nextIdleFleetId >= this.idleFleets.Count)
		{
			this.nextIdleFleetId = 0;
		}
		return this.idleFleets[this.nextIdleFleetId];
	}

	/// <summary>
	/// If the fleet is docked at a visible slot, it moves the camera to the galaxy overview at that
	/// slot. It selects the fleet at once if the fleets screen is already showing it, otherwise it
	/// waits for the view in a coroutine. A fleet without a slot is handed to the fleets screen
	/// directly.
	/// </summary>
	private void SelectIdleFleet(Fleet nextIdleFleet)
	{
		if (nextIdleFleet != null)
		{
			IVisibleDockingSlotRepositoryService service = Amplitude.Unity.Framework.Services.GetService<IVisibleDockingSlotRepositoryService>();
			Gui.AssertNotNull(service);
			DockingSlotCursorTarget dockingSlotWithFleet = service.GetDockingSlotWithFleet(nextIdleFleet);
			if (dockingSlotWithFleet != null)
			{
				Gui.GuiGameWindowService.RequestGalaxyOverviewViewLevel(dockingSlotWithFleet.transform.position);
				if (this.fleetsScreen.Shown && this.fleetsScreen.Garrisons.Contains(nextIdleFleet))
				{
					this.fleetsScreen.SelectIdleFleet(nextIdleFleet);
				}
				else
				{
					Amplitude.Unity.UnityCoroutine.StartCoroutine(this, this.SelectFleetWhenViewReady(dockingSlotWithFleet, nextIdleFleet), Gui.CoroutineExceptionCb);
				}
			}
			else
			{
				this.fleetsScreen.SelectIdleFleet(nextIdleFleet);
			}
		}
	}

	/// <summary>
	/// Polls once per frame until the galaxy view reaches the overview level, then selects the
	/// docking slot with the cursor and the fleet in the fleets screen, in that order.
	/// </summary>
	private IEnumerator SelectFleetWhenViewReady(DockingSlotCursorTarget dockingSlotCursorTarget, Fleet fleet)
	{
		IViewService viewService = Amplitude.Unity.Framework.Services.GetService<IViewService>();
		Gui.AssertNotNull(viewService);
		GalaxyView galaxyView = viewService.CurrentView as GalaxyView;
		while (!(galaxyView.GalaxyViewLevelCurrent is GalaxyViewLevel_GalaxyOverview))
		{
			yield return null;
		}
		ICursorService cursorService = Amplitude.Unity.Framework.Services.GetService<ICursorService>();
		Gui.AssertNotNull(cursorService);
		cursorService.Select(dockingSlotCursorTarget);
		this.fleetsScreen.SelectIdleFleet(fleet);
	}

	/// <summary>
	/// The service's answer is narrowed further: an eliminated major empire or a save in progress
	/// also blocks ending the turn. Without a live service the answer is false.
	/// </summary>
	private bool CanEndTurn()
	{
		if (this.EndTurnService != null && this.EndTurnService.Target != null)
		{
			bool canEndTurn = this.EndTurnService.Target.CanEndTurn();
			MajorEmpire majorEmpire = Gui.PlayerEmpire as MajorEmpire;
			if (majorEmpire != null)
			{
				canEndTurn &= (!majorEmpire.HasBeenEliminated);
			}
			canEndTurn &= !Gui.GuiGameWindowService.IsSaving;
			return canEndTurn;
		}
		return false;
	}

	/// <summary>
	/// Release and disconnected states are the ones where services may be torn down; Refresh and
	/// state-change handling skip them.
	/// </summary>
	private bool IsStateTypeValid(Type type)
	{
		return type != typeof(GameClientState_Release) && type != typeof(GameClientState_DisconnectedFromServer);
	}

	/// <summary>
	/// Re-subscribes to the new empire's agencies through the PlayerEmpire setter and, when an
	/// empire is set, refreshes the idle fleet list and marks the window Dirty.
	/// </summary>
	private void OnPlayerEmpireChanged(Empire playerEmpire)
	{
		this.PlayerEmpire = playerEmpire;
		if (this.PlayerEmpire != null)
		{
			this.Dirty = true;
			this.UpdateIdleFleetsCollectionAndButton(null);
		}
	}

	private void OnSwitchOtherEmpirePopupCb(GameObject control)
	{
		Gui.Log("OnSwitchOtherEmpirePopupCb");
	}

	/// <summary>
	/// When a fleet is put to sleep, it picks the fleet that followed it in the current list before
	/// the list is rebuilt and that fleet drops out. With [A, B, C], sleeping B selects C and
	/// sleeping C wraps to A. A sole idle fleet leaves nothing to select.
	/// </summary>
	private void DepartmentOfLabour_EntityActionsChanged(object sender, CollectionChangeEventArgs e)
	{
		this.Dirty = true;
		Fleet toSelect = null;
		if (e.Action == CollectionChangeAction.Add && (e.Element is SleepFleetAction || e.Element is SleepForThisTurnFleetAction))
		{
			FleetAction fleetAction = e.Element as FleetAction;
			Game.AssertNotNull(fleetAction);
			Fleet fleet = fleetAction.Initiator as Fleet;
			for (int i = 0; i < this.idleFleets.Count; i++)
			{
				if (this.idleFleets[i] == fleet)
				{
					if (this.idleFleets.Count > 1)
					{
						int index = (i + 1) % this.idleFleets.Count;
						toSelect = this.idleFleets[index];
					}
					break;
				}
			}
		}
		this.UpdateIdleFleetsCollectionAndButton(toSelect);
	}

	/// <summary>
	/// Any change to the empire's fleet collection can add or remove idle fleets, so the list is
	/// rebuilt.
	/// </summary>
	private void DepartmentOfDefense_FleetsCollectionChange(object sender, CollectionChangeEventArgs e)
	{
		this.Dirty = true;
		this.UpdateIdleFleetsCollectionAndButton(null);
	}

	private void DepartmentOfEducation_ActiveHeroesCollectionChange(object sender, CollectionChangeEventArgs e)
	{
		this.Dirty = true;
	}

	/// <summary>
	/// Ignores release and disconnect transitions. At turn begin, a hosting client marks the AIs as
	/// not ready until the AI service reports sleeping, while other clients mark them ready at
	/// once. Every valid state change rebuilds the idle fleets when an empire is set.
	/// </summary>
	private void IEndTurnService_GameClientStateChange(object sender, GameClientStateChangeEventArgs e)
	{
		if (this.IsStateTypeValid(e.GameClientStateType))
		{

			if (e.GameClientStateType == typeof(GameClientState_Turn_Begin))
			{
				if (this.session != null && this.session.IsHosting)
				{
					this.AreAIsReady = false;
				}
				else
				{
					this.AreAIsReady = true;  
				}

			}
			if (this.PlayerEmpire != null)
			{
				this.Dirty = true;
				this.UpdateIdleFleetsCollectionAndButton(null);
			}
		}
	}


	/// <summary>
	/// Stores the new timer. A None-type timer also updates commonTimerDuration, the reference for
	/// later last-player and overtime arcs. While shown, it redraws the arcs and, in the main turn,
	/// plays a distinct sound when the type switches to last-player or overtime.
	/// </summary>
	private void IEndTurnService_EndTurnTimeChanged(object sender, EndTurnTimeChangedEventArgs e)
	{
		this.currentTimerDuration = e.Duration;
		this.currentTimerEndTime = e.EndTime;

		var prevTimerType = this.currentTimerType;
		this.currentTimerType = e.TimerType;
		if (this.currentTimerType == GameTimerType.None)
		{
			this.commonTimerDuration = this.currentTimerDuration;
		}

		if (this.Shown)
		{
			this.RefreshEndTurnTimer();
			if (this.currentTimerType != prevTimerType && Gui.GuiGameWindowService.CurrentGameClientStateType == typeof(GameClientState_Turn_Main))
			{
				if (this.currentTimerType == GameTimerType.LastPlayer)
				{
					Gui.PlaySound(2204954666u);
				}
				else if (this.currentTimerType == GameTimerType.Overtime)
				{
					Gui.PlaySound(3017889292u);
				}
			}
		}
	}

	private void ISynchronizationService_SynchronizationStateChanged(object sender, SynchronizationStateChangedArgs e)
	{
		this.RefreshSyncState(e.SyncState);
	}

	private void IPlayerRepositoryService_OnChange(object sender, PlayerRepositoryChangeEventArgs e)
	{
		this.Dirty = true;
	}

	/// <summary>
	/// A sleeping AI client marks the AIs as ready; every state change sets the base class's
	/// DirtyFromAI flag.
	/// </summary>
	private void IAIService_CurrentStateChanged(object sender, AIClientStateChangedEventArgs e)
	{
		if (e.NewState == AIClientState.Sleeping)
		{
			this.AreAIsReady = true;
		}
		base.DirtyFromAI = true;
	}

	/// <summary>
	/// Only non-discreet garrison changes of the player's own empire rebuild the idle fleets;
	/// battle setups only mark the window Dirty.
	/// </summary>
	private void EventService_EventRaised(object sender, Amplitude.Unity.Event.EventRaisedEventArgs e)
	{
		EventGarrisonCompositionChanged eventGarrisonCompositionChanged = e.RaisedEvent as EventGarrisonCompositionChanged;
		if (eventGarrisonCompositionChanged != null && eventGarrisonCompositionChanged.Empire == this.PlayerEmpire && !eventGarrisonCompositionChanged.Discreet)
		{
			this.Dirty = true;
			this.UpdateIdleFleetsCollectionAndButton(null);
		}
		EventBattleSetup eventBattleSetup = e.RaisedEvent as EventBattleSetup;
		if (eventBattleSetup != null)
		{
			this.Dirty = true;
		}
	}

	/// <summary>
	/// Disabler callback: it exposes the end-turn button as its target, provides no tooltip, and
	/// sets the button's enabled state from CanEndTurn.
	/// </summary>
	private void EndTurnDisabler_OnRefresh(out AgeTransform target, out AgeTooltip tooltip)
	{
		target = this.EndTurnButton.AgeTransform;
		tooltip = null;
		this.EndTurnButton.AgeTransform.Enable = this.CanEndTurn();
	}

	private void EncounterRepositoryService_EncounterRepositoryChange(object sender, EncounterRepositoryChangeEventArgs e)
	{
		this.Dirty = true;
	}

	/// <summary>
	/// Saving hides the turn label, title, timers and clock and blocks ending the turn, so a change
	/// only needs a redraw while the window is shown.
	/// </summary>
	private void IGuiGameWindowService_SavingStatusChanged(object sender, EventArgs e)
	{
		if (this.Shown)
		{
			this.Dirty = true;
		}
	}

	/// <summary>
	/// While any full screen is open, the request panel toggles are disabled and reset; they are
	/// re-enabled when none is open. The main toggle is re-enabled for allied players and the
	/// tooltips are rebuilt either way.
	/// </summary>
	private void IGuiGameWindowService_ScreenVisibilityChanged(object sender, EventArgs e)
	{
		if (this.privateGuiGameWindowService.Target.IsAnyScreenVisible)
		{
			RequestsListPanel.ChangeEnableToggles(false);
			RequestsListPanel.ResetToggles();
		}
		else
		{
			RequestsListPanel.ChangeEnableToggles(true);
		}

		if (this.IsPlayerInAlliance)
		{
			this.RequestToggle.Enable = true;
		}

		this.RefreshToggleRequestTooltip();
	}

	/// <summary>
	/// On a Refresh of an alliance whose last listed empire is the player's, with the request
	/// toggle off, it turns requests on and shows the panel. For example, an alliance of two
	/// empires with the player's GUID at index 1 triggers it. Any other change only marks the
	/// window Dirty.
	/// </summary>
	private void IAllianceRepositoryService_OnAllianceCollectionChange(object sender, CollectionChangeEventArgs e)
	{
		if (e.Action == CollectionChangeAction.Refresh && !this.RequestToggle.State)
		{
			Alliance alliance = e.Element as Alliance;
			if (alliance != null && alliance.EmpireCount > 0 && alliance.AllianceEmpiresGuids[alliance.EmpireCount - 1] == PlayerEmpire.GUID)
			{

				this.RequestToggle.State = true;
				this.CanSeeRequest = this.RequestToggle.State;
				this.RefreshToggleRequestTooltip();
				this.coordinationRequestRepositeryService.SetRequestToggle(this.CanSeeRequest);
				this.ToggleIconCrossed.Visible = !this.CanSeeRequest;
				this.RequestsListPanel.Show();
			}
		}

		this.Dirty = true;
	}

	/// <summary>
	/// Enables the panel toggles only if the target layer can show request labels, then reapplies
	/// the alliance and screen rules through RefreshRequest.
	/// </summary>
	private void PrivateLayerService_LayerDescriptorChanged(object sender, LayerDescriptorChangedEventArgs e)
	{

		if (coordinationRequestLabelsWindow != null && !this.coordinationRequestLabelsWindow.CanShowRequestsDependingOnLayer(e.TargetLayerDescriptor))
		{
			RequestsListPanel.ChangeEnableToggles(false);
		}
		else
		{
			RequestsListPanel.ChangeEnableToggles(true);
		}
		RefreshRequest();
	}

	/// <summary>
	/// Turning the clock on starts the coroutine only if none is running; turning it off clears the
	/// flag and stops it. A format change resets the stored minute so the next one-second tick
	/// rewrites the label in the new format.
	/// </summary>
	private void GuiOptionsService_OptionChanged(object sender, OptionChangedEventArgs e)
	{
		if (e.OptionRegistryPath == GuiManager.Registers.DisplayRealTimeClock)
		{
			if (GuiOptionsService.DisplayRealTimeClock)
			{
				if (updateRealTimeClockCoroutine == null)
				{
					this.displayRealTimeClock = true;
					this.updateRealTimeClockCoroutine = StartCoroutine(this.UpdateRealTimeClockCoroutine());
				}
				
			}
			else
			{
				this.displayRealTimeClock = false;
				StopCoroutine(this.updateRealTimeClockCoroutine);
				this.updateRealTimeClockCoroutine = null;
			}
			this.Dirty = true;
		}
		else if (e.OptionRegistryPath == GuiManager.Registers.RealTimeClockFormat)
		{
			this.lastRealTimeMinute = -1;
		}
	}

	#endregion

	#region Private Types

	/// <summary>
	/// Orders fleets by node index, then by GUID within the same node. For example, a fleet on node
	/// 3 comes before one on node 7, and two fleets on node 5 follow their GUID order, so repeated
	/// sorts give the same cycling order.
	/// </summary>
	private class IdleFleetsComparer : IComparer<Fleet>
	{
		public int Compare(Fleet x, Fleet y)
		{
			if (x.NodePosition.NodeIndex == y.NodePosition.NodeIndex)
			{
				return x.GUID.CompareTo(y.GUID);
			}
			return x.NodePosition.NodeIndex.CompareTo(y.NodePosition.NodeIndex);
		}
	}

	#endregion
}
