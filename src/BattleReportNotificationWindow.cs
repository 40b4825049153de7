/*
 * Shows the report of a finished space encounter that a battle report notification refers to:
 * report and info panels for both sides, each side's chosen play card, the result title, and a war
 * exhaust line when both sides are major empires at war. OnBeginShow takes the notification, binds
 * every panel to the left and right encounter groups picked by the notification's group indices,
 * and subscribes to encounter events whose handlers only set Dirty so that Refresh redraws
 * everything. OnBeginHide unsubscribes and stops the replay countdown, and OnEndHide hides the
 * panels. Buttons open the advanced report, start a rewatch of the battle, or post a replay order,
 * and dismissing a replayable, unfinished encounter records a refusal for the player.
 */
using System.Collections;
using System.Linq;
using Amplitude;
using Amplitude.Extensions;
using Amplitude.Localization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Game.Orders;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Gui.WeGo;
using Amplitude.Unity.Session;
using UnityEngine;
using Diagnostics = Amplitude.Diagnostics;
using Coroutine = UnityEngine.Coroutine;

public class BattleReportNotificationWindow : BattleCommonNotificationWindow, ISelectedEncounterPlayProvider
{
	/// <summary>
	/// Appended to the war exhaust label by RefreshWarPressureGroup when the player's exhaust trend
	/// sits at the war instance cap.
	/// </summary>
	public static readonly StaticString MaximumWarExhaustReachedLocalizationKey = "%NotificationBattleReportMaximumWarExhaustReached";

	/// <summary>
	/// Refresh uses the rewatch label instead of this one once Encounter.HasBeenWatched is true.
	/// </summary>
	private static readonly StaticString WatchButtonLabelLocalizationKey = "%NotificationBattleReportWatchButtonTitle";

	private static readonly StaticString RewatchButtonLabelLocalizationKey = "%NotificationBattleReportRewatchButtonTitle";

	public AgeTransform BattlePlayCardsGroup;

	public AgeTransform HoveredBattlePlayCardContainer;

	public BattlePlayCard PlayerBattlePlayCard;

	public BattlePlayCard EnemyBattlePlayCard;

	public AgeTransform OpponentHasRetreatedGroup;

	public AgePrimitiveLabel OpponentHasRetreatedLabel;

	public PlayerBattleGroupReportPanel LeftBattleGroupReportPanel;

	public EnemyBattleGroupReportPanel RightBattleGroupReportPanel;

	public AgeTransform AdvancedReportButton;

	public AgeTransform ReplayButton;

	public AgeTransform WatchButton;

	public AgePrimitiveLabel WatchButtonLabel;

	public AgePrimitiveSector ReplayTimerSector;

	[Header("WarExhaust")]
	public AgeTransform WarExhaustGroup;

	public AgePrimitiveLabel WarExhaustLabel;

	public AgePrimitiveImage WarExhaustIcon;

	/// <summary>
	/// Handle of the running countdown coroutine, null when none runs; both StopReplayTimer and the
	/// coroutine itself clear it when it ends.
	/// </summary>
	private Coroutine timerCoroutine;

	/// <summary>
	/// Backing field created on first read of HoveredBattlePlayCard.
	/// </summary>
	private BattlePlayCard hoveredBattlePlayCard;

	public GameEntityGUID PlayerEncounterEntityGUID => PlayerEncounterGroup.EncounterEntityGUID;

	public EncounterPlayDefinition SelectedPlayerPlayDefinition => PlayerEncounterGroup.Setup.PlayDefinition;

	public EncounterPlayDefinition SelectedEnemyPlayDefinition => EnemyEncounterGroup.Setup.PlayDefinition;

	/// <summary>
	/// Null while no notification is stored, so OnBeginShow and OnBeginHide test it before using
	/// the groups or events.
	/// </summary>
	protected override Encounter Encounter
	{
		get
		{
			if (this.NotificationBattleReport != null)
			{
				return this.NotificationBattleReport.GetEncounter();
			}
			return null;
		}
	}

	/// <summary>
	/// The left group of the notification is treated as the player's side; reading this needs a
	/// non-null Encounter.
	/// </summary>
	protected override EncounterGroup PlayerEncounterGroup => this.Encounter.Groups[this.NotificationBattleReport.LeftEmpireGroupIndex];

	protected override EncounterGroup EnemyEncounterGroup => this.Encounter.Groups[this.NotificationBattleReport.RightEmpireGroupIndex];

	private NotificationBattleReport NotificationBattleReport { get; set; }

	/// <summary>
	/// Built once from BattlePlayCardPrefab inside the hover container, placed at its origin, and
	/// the container's modifiers reset so the first hover starts from their initial state; later
	/// reads return the same card.
	/// </summary>
	private BattlePlayCard HoveredBattlePlayCard
	{
		get
		{
			if (hoveredBattlePlayCard == null)
			{
				hoveredBattlePlayCard = HoveredBattlePlayCardContainer.InstantiateChild<BattlePlayCard>(BattlePlayCardPrefab, "PlayerBattlePlayCard");
				hoveredBattlePlayCard.AgeTransform.X = 0f;
				hoveredBattlePlayCard.AgeTransform.Y = 0f;
				HoveredBattlePlayCardContainer.ResetAllModifiers(true, false, true);
			}
			return hoveredBattlePlayCard;
		}
	}

	/// <summary>
	/// Panels are loaded only after the base load completes; if the GUI service provides a tooltip
	/// delay, each modifier in the hover container's first set starts after that delay, so the
	/// enlarged card appears with the same delay as tooltips.
	/// </summary>
	protected override IEnumerator Load()
	{
		yield return base.Load();
		LeftBattleGroupReportPanel.Load();
		RightBattleGroupReportPanel.Load();
		if (Gui.GuiService is IGuiTooltipDelayProvider guiTooltipDelayProvider)
		{
			for (int i = 0; i < HoveredBattlePlayCardContainer.AgeFirstModifierSet.ModifierItems.Length; i++)
			{
				AgeModifierItem ageModifierItem = HoveredBattlePlayCardContainer.AgeFirstModifierSet.ModifierItems[i];
				ageModifierItem.StartDelay = guiTooltipDelayProvider.TooltipDelay;
			}
		}
	}

	/// <summary>
	/// Mirrors Load: base first, then both report panels.
	/// </summary>
	protected override void Unload()
	{
		base.Unload();
		LeftBattleGroupReportPanel.Unload();
		RightBattleGroupReportPanel.Unload();
	}

	/// <summary>The advanced report that it opened shows a battle of the game released: it hides with it.</summary>
	protected override void OnGameReleasing()
	{
		base.OnGameReleasing();
		Gui.GuiService.HideWindow<AdvancedEncounterReportModalWindow>();
	}

	/// <summary>
	/// The notification must be stored before Encounter is read, since Encounter is derived from
	/// it; without an encounter the window hides itself and returns before binding or subscribing.
	/// </summary>
	protected override void OnBeginShow(bool instant)
	{
		NotificationBattleReport = base.GuiNotification as NotificationBattleReport;
		Gui.AssertNotNull(NotificationBattleReport);
		if (Encounter == null)
		{
			Gui.LogWarning("Trying to show a BattleReportNotificationWindow without any encounter.");
			Gui.GuiService.HideWindow(this, false);
			return;
		}
		// Each report panel also receives the opposing side's empire, and all panels are bound
		// before base.OnBeginShow runs.
		LeftBattleGroupReportPanel.Bind(PlayerEncounterGroup, EnemyEncounterGroup.Leader.Empire);
		RightBattleGroupReportPanel.Bind(EnemyEncounterGroup, PlayerEncounterGroup.Leader.Empire);
		LeftBattleGroupInfoPanel.Bind(PlayerEncounterGroup);
		RightBattleGroupInfoPanel.Bind(EnemyEncounterGroup);
		base.OnBeginShow(instant);
		LeftBattleGroupReportPanel.Show(true);
		RightBattleGroupReportPanel.Show(true);
		LeftBattleGroupInfoPanel.Show(true);
		RightBattleGroupInfoPanel.Show(true);
		// Removed again in OnBeginHide; both handlers only mark the window dirty.
		Encounter.StateChanged += Encounter_StateChanged;
		Encounter.WarExhaustTrendDifferenceChange += Encounter_WarExhaustTrendDifferenceChange;
		// Replay is offered only while the encounter can be replayed and has not reached Finished.
		ReplayButton.Visible = Encounter.CanBeReplayed && Encounter.State != EncounterState.Finished;
		ReplayButton.Enable = true;
		// Returns the hover container's modifiers to their start state so no enlarged card carries
		// over from a previous showing.
		HoveredBattlePlayCardContainer.ResetAllModifiers(true, false, true);
		// The countdown starts only when the replay button is visible and isReplayTimed is true.
		bool isReplayTimed = false;
		if (ReplayButton.Visible && isReplayTimed)
		{
			StartReplayTimer();
		}
	}

	protected override void OnEndShow()
	{
		base.OnEndShow();
		HoveredBattlePlayCardContainer.ResetAllModifiers(true, false, true);
	}

	protected override void OnBeginHide(bool instant)
	{
		// Unsubscribes only when an encounter is still reachable through the notification.
		if (Encounter != null)
		{
			Encounter.StateChanged -= Encounter_StateChanged;
			Encounter.WarExhaustTrendDifferenceChange -= Encounter_WarExhaustTrendDifferenceChange;
		}
		StopReplayTimer();
		base.OnBeginHide(instant);
	}

	protected override void OnEndHide()
	{
		LeftBattleGroupReportPanel.Hide(true);
		RightBattleGroupReportPanel.Hide(true);
		LeftBattleGroupInfoPanel.Hide(true);
		RightBattleGroupInfoPanel.Hide(true);
		base.OnEndHide();
	}

	/// <summary>
	/// Without an encounter it logs a warning and leaves the window as it was, skipping even
	/// base.Refresh.
	/// </summary>
	protected override void Refresh()
	{
		Encounter encounter = NotificationBattleReport.GetEncounter();
		if (encounter == null)
		{
			Gui.LogWarning("Trying to refresh a BattleReportNotificationWindow without any encounter.");
			return;
		}
		base.Refresh();
		NotificationTitle.Text = NotificationBattleReport.GetTitle();
		RefreshBattleTitle();
		LeftBattleGroupReportPanel.RefreshNow();
		RightBattleGroupReportPanel.RefreshNow();
		LeftBattleGroupInfoPanel.RefreshNow();
		RightBattleGroupInfoPanel.RefreshNow();
		BattlePowerGauge.Refresh(PlayerEncounterGroup, EnemyEncounterGroup, false, false);
		GuiBattleHelpers.RefreshLocationAndArena(Encounter, null, null, ArenaNameLabel, ArenaGroupTooltip);
		RefreshPlayGroup();
		// Rewatch stays allowed when there is no session; otherwise the lobby setting decides,
		// defaulting to true.
		bool allowSpaceBattleRewatch = true;
		if (Services.GetService<ISessionService>()?.Session != null)
		{
			allowSpaceBattleRewatch = Services.GetService<ISessionService>().Session.GetLobbyData<bool>(LobbyData.GameSettings.AllowSpaceBattleRewatch, true);
		}
		EncounterContender playerContender = Encounter.GetContenderByEmpireIndex(PlayerEncounterGroup.Leader.Empire.Index);
		EncounterContender enemyContender = Encounter.GetContenderByEmpireIndex(EnemyEncounterGroup.Leader.Empire.Index);
		// A retreat by either side hides the play cards, shows a retreat message, and disables the
		// advanced report with a failure tooltip.
		bool hasPlayerRetreated = playerContender.EncounterMode == EncounterMode.Retreat;
		bool hasEnemyRetreated = enemyContender.EncounterMode == EncounterMode.Retreat;
		if (hasPlayerRetreated || hasEnemyRetreated)
		{
			BattlePlayCardsGroup.Visible = false;
			OpponentHasRetreatedGroup.Visible = true;
			// If both sides retreated, the player-retreated text is shown.
			OpponentHasRetreatedLabel.Text = Gui.Localize(hasPlayerRetreated ? "%NotificationBattleReportPlayerRetreatedTitle" : "%NotificationBattleReportOpponentRetreatedTitle");
			AdvancedReportButton.Enable = false;
			AdvancedReportButton.GetComponent<AgeTooltip>().Content = Gui.FormatFailure("%NotificationBattleReportAdvancedReportButtonDescription", FailureFlags.ContenderHasRetreated, null, null, null, Gui.Rounding.None);
		}
		else
		{
			BattlePlayCardsGroup.Visible = true;
			OpponentHasRetreatedGroup.Visible = false;
			AdvancedReportButton.Enable = true;
			AdvancedReportButton.GetComponent<AgeTooltip>().Content = Gui.Localize("%NotificationBattleReportAdvancedReportButtonDescription");
		}
		// The camouflage label is forced hidden when anyone retreated.
		RefreshCamouflage(hasPlayerRetreated || hasEnemyRetreated);
		// Stays hidden unless both displayed empires are major empires and the enemy's diplomatic
		// relation with the player is in the War state.
		WarExhaustGroup.Visible = false;
		if (enemyContender.DisplayedEmpire is MajorEmpire && playerContender.DisplayedEmpire is MajorEmpire)
		{
			DepartmentOfForeignAffairs agency = enemyContender.Empire.GetAgency<DepartmentOfForeignAffairs>();
			Gui.AssertNotNull(agency);
			DiplomaticRelation diplomaticRelation = agency.GetDiplomaticRelation(playerContender.Empire);
			if (diplomaticRelation != null && diplomaticRelation.State != null && diplomaticRelation.State.Name == DiplomaticRelationState.Names.Major.War)
			{
				WarExhaustGroup.Visible = true;
				RefreshWarPressureGroup();
			}
		}
		// Watching also requires that neither side retreated.
		WatchButton.Visible = allowSpaceBattleRewatch && !hasPlayerRetreated && !hasEnemyRetreated;
		WatchButtonLabel.Text = Encounter.HasBeenWatched ? BattleReportNotificationWindow.RewatchButtonLabelLocalizationKey : BattleReportNotificationWindow.WatchButtonLabelLocalizationKey;
	}

	/// <summary>
	/// Closing the notification while a replay is still possible counts as the player refusing the
	/// replay.
	/// </summary>
	protected override void OnDismissCb(GameObject obj = null)
	{
		base.OnDismissCb(obj);
		if (Encounter.CanBeReplayed && Encounter.State != EncounterState.Finished)
		{
			OnReplayRefused();
		}
	}

	/// <summary>
	/// The title and tooltip come from the GUI element named by the player group's
	/// "EndBattleStatus" descriptor; with no group or no such element a fixed fallback text and
	/// empty tooltip are used.
	/// </summary>
	private void RefreshBattleTitle()
	{
		if (PlayerEncounterGroup != null)
		{
			GuiElement guiElement = Gui.GetGuiElement(PlayerEncounterGroup.GetDescriptorNameFromType("EndBattleStatus"));
			if (guiElement != null)
			{
				BattleTitle.Text = Gui.Localize(guiElement.Title);
				BattleTitle.AgeTransform.AgeTooltip.Content = guiElement.Description;
				return;
			}
		}
		BattleTitle.Text = "Unknown encounter result";
		BattleTitle.AgeTransform.AgeTooltip.Content = string.Empty;
	}

	/// <summary>
	/// Each card shows one side's chosen play with index -1, the opposing empire and that side's
	/// flotilla setups.
	/// </summary>
	private void RefreshPlayGroup()
	{
		GuiBattlePlaySlot playerPlaySlot = new GuiBattlePlaySlot(Gui.GuiWrapperProviderService.GetGuiBattlePlayCard(SelectedPlayerPlayDefinition));
		PlayerBattlePlayCard.Bind(this, playerPlaySlot, PlayerEncounterGroup.Leader.Empire, false, false, -1, null, EnemyEncounterGroup.Leader.Empire, PlayerEncounterGroup.Setup.FlotillaSetups);
		GuiBattlePlaySlot enemyPlaySlot = new GuiBattlePlaySlot(Gui.GuiWrapperProviderService.GetGuiBattlePlayCard(SelectedEnemyPlayDefinition));
		EnemyBattlePlayCard.Bind(this, enemyPlaySlot, EnemyEncounterGroup.Leader.Empire, false, false, -1, null, PlayerEncounterGroup.Leader.Empire, EnemyEncounterGroup.Setup.FlotillaSetups);
	}

	/// <summary>
	/// Shows the encounter's war exhaust trend difference, sign-flipped when the player is the
	/// Defender: positive is blue, negative red, zero uses the default label colour and shows "-".
	/// Example: 2.5 with the player defending becomes -2.5 and is shown in red.
	/// </summary>
	private void RefreshWarPressureGroup()
	{
		float trendDifference = NotificationBattleReport.Encounter.WarExhaustTrendDifference;
		IDiplomaticWarRepositoryService service = Services.GetService<IDiplomaticWarRepositoryService>();
		Game.AssertNotNull(service);
		WarInstance warInstance = null;
		// With no war instance between the two empires the label is left unchanged.
		if (!service.TryGetWarInstanceOpposingEmpires(PlayerEncounterGroup.Leader.Empire, EnemyEncounterGroup.Leader.Empire, out warInstance))
		{
			return;
		}
		if (warInstance.GetRole(PlayerEncounterGroup.Leader.Empire) == WarGroup.Role.Defender)
		{
			trendDifference *= -1f;
		}
		Color color = Gui.GetColor("ColorLabelVariable", false);
		if (trendDifference > 0f)
		{
			color = Gui.GetColor("WarExhaustColorPositiveBlue", false);
		}
		else if (trendDifference < 0f)
		{
			color = Gui.GetColor("WarExhaustColorNegativeRed", false);
		}
		string colorKey = color.ToAgeHexaKey(true);
		string trendDifferenceText = (trendDifference != 0f) ? trendDifference.ToString(1, false, true) : "-";
		// "#REVERT#" ends the colour started by colorKey, so only the number is coloured.
		WarExhaustLabel.Text = $"{Gui.Localize(Gui.GetTitle(DiplomacyScreen.WarExhaustGuiElementName))} {colorKey}{trendDifferenceText}{"#REVERT#"}";
		WarExhaustLabel.AgeTransform.CenterOnParentHorizontally();
		WarExhaustIcon.Texture = Gui.GetTexture(DiplomacyScreen.WarExhaustGuiElementName, Gui.ImageSize.Small, null);
		// Places the icon directly left of the centred label, so centring must happen first.
		WarExhaustIcon.AgeTransform.X = WarExhaustLabel.AgeTransform.X - WarExhaustIcon.AgeTransform.Width;
		// The player's trend against the enemy, scaled by the game speed multiplier and by 100;
		// when its absolute value lies within 0.01 of WarInstance.WarExhaustTrendCap, the
		// maximum-reached text is appended.
		float exhaustTrend = Gui.PlayerGuiEmpire.GetExhaustTrendWith(EnemyEncounterGroup.Leader.DisplayedEmpire) * Gui.PlayerEmpire.GetPropertyValue(SimulationProperties.Empire.GameSpeedMultiplier) * 100f;
		if (UnityEngine.Mathf.Abs(UnityEngine.Mathf.Abs(exhaustTrend) - WarInstance.WarExhaustTrendCap) < 0.01f)
		{
			WarExhaustLabel.Text = WarExhaustLabel.Text + " " + Gui.Localize(BattleReportNotificationWindow.MaximumWarExhaustReachedLocalizationKey);
		}
	}

	/// <summary>
	/// Tolerates a missing right panel or label.
	/// </summary>
	private void RefreshCamouflage(bool hasAnyContenderRetreated)
	{
		if (RightBattleGroupReportPanel != null && RightBattleGroupReportPanel.CamouflageRevealedLabel != null)
		{
			RightBattleGroupReportPanel.CamouflageRevealedLabel.Visible = !hasAnyContenderRetreated && RightBattleGroupReportPanel.IsAnyShipCamouflagedInGarrison();
		}
	}

	private EncounterPlayDefinition GetSelectedPlay()
	{
		Encounter encounter = NotificationBattleReport.GetEncounter();
		if (encounter != null)
		{
			return PlayerEncounterGroup.PlayDefinition;
		}
		return null;
	}

	/// <summary>
	/// Stops any earlier countdown first so only one coroutine drives the sector.
	/// </summary>
	private void StartReplayTimer()
	{
		StopReplayTimer();
		timerCoroutine = StartCoroutine(ReplayCoroutine());
	}

	/// <summary>
	/// Over 40 seconds the sector angle shrinks in proportion to the remaining time; with 10
	/// seconds left it is 360 × 10 / 40 = 90 degrees. When time runs out the replay button is
	/// disabled.
	/// </summary>
	private IEnumerator ReplayCoroutine()
	{
		float totalReplayTime = 40f;
		float remainingTime = totalReplayTime;
		ReplayTimerSector.AgeTransform.Visible = true;
		while (totalReplayTime > float.Epsilon && remainingTime > float.Epsilon)
		{
			float remainingRatio = remainingTime / totalReplayTime;
			ReplayTimerSector.MaxAngle = 360f * remainingRatio;
			// Uses scaled frame time, so the countdown follows Unity's time scale.
			remainingTime -= Time.deltaTime;
			yield return null;
		}
		ReplayButton.Enable = false;
		timerCoroutine = null;
	}

	/// <summary>
	/// Hides the sector even when no countdown is running, as on every hide.
	/// </summary>
	private void StopReplayTimer()
	{
		if (timerCoroutine != null)
		{
			StopCoroutine(timerCoroutine);
			timerCoroutine = null;
		}
		ReplayTimerSector.AgeTransform.Visible = false;
	}

	/// <summary>
	/// Closes this notification, opens the advanced report window on the same battle report, and
	/// notifies the game service that the advanced report was used.
	/// </summary>
	private void OnAdvancedReportCb(GameObject obj)
	{
		Gui.GuiNotificationService.ToggleGuiNotification(GuiNotification, false);
		AdvancedEncounterReportModalWindow window = Gui.GuiService.GetWindow<AdvancedEncounterReportModalWindow>(true);
		window.NotificationBattleReport = NotificationBattleReport;
		Gui.GuiService.ShowWindow(window, false);
		Services.GetService<IPrismGameService>()?.Notify(PrismDataType.BattleUsedAdvancedReport, null, Encounter);
	}

	/// <summary>
	/// Looks up the galaxy object for this encounter by GUID and starts a post-execution watch for
	/// the player's empire; if it is not found, only an error is logged.
	/// </summary>
	private void OnWatchCb(GameObject obj)
	{
		GalaxyEncounter galaxyEncounter = null;
		IGalaxyEntityFactoryService service = Services.GetService<IGalaxyEntityFactoryService>();
		if (service.TryGetValue(Encounter.GUID, out GameObject entity))
		{
			galaxyEncounter = entity.GetComponent<GalaxyEncounter>();
		}
		if (galaxyEncounter != null)
		{
			galaxyEncounter.StartPostExecutionWatch(Gui.PlayerEmpire.Index, Encounter);
			Services.GetService<IPrismGameService>()?.Notify(PrismDataType.BattleRewatched, null, Encounter);
		}
		else
		{
			Diagnostics.LogError("Failed to retrieve GalaxyEncounter #{0}", Encounter.GUID);
		}
	}

	private void OnReplayCb(GameObject obj)
	{
		OnReplayWanted();
	}

	/// <summary>
	/// Posts the replay order through the active player controller, then closes the notification.
	/// </summary>
	private void OnReplayWanted()
	{
		OrderReplayEncounter order = new OrderReplayEncounter(Encounter.GUID);
		Gui.GetActivePlayerController().PostOrder(order);
		Gui.GuiNotificationService.ToggleGuiNotification(GuiNotification, false);
	}

	/// <summary>
	/// Records the refusal for the player's empire on the encounter.
	/// </summary>
	private void OnReplayRefused()
	{
		Encounter.OnReplayRefusedBy(Gui.PlayerEmpire);
	}

	/// <summary>
	/// Shows the hover card bound to the hovered card's slot and data, placed above it by the
	/// container height and bottom margin. A player card aligns left edges with a top-left pivot;
	/// an enemy card aligns right edges with a top-right pivot, e.g. card X 200, width 150,
	/// container width 300 gives X = 200 + (150 − 300) = 50.
	/// </summary>
	private void OnMouseEnterPlayCb(GameObject obj = null)
	{
		BattlePlayCard battlePlayCard = obj.GetComponent<BattlePlayCard>();
		if (battlePlayCard != null)
		{
			HoveredBattlePlayCard.Bind(this, battlePlayCard.GuiBattlePlaySlot, battlePlayCard.Empire, false, false, battlePlayCard.Index, null, battlePlayCard.OpposingEmpire, battlePlayCard.FlotillaSetups);
			HoveredBattlePlayCard.Toggle.Visible = true;
			// The toggle is shown but unchecked on the hover copy.
			HoveredBattlePlayCard.Toggle.State = false;
			HoveredBattlePlayCardContainer.Y = battlePlayCard.AgeTransform.Y - HoveredBattlePlayCardContainer.Height - HoveredBattlePlayCardContainer.PixelMarginBottom;
			if (battlePlayCard.Empire == PlayerEncounterGroup.Leader.Empire)
			{
				HoveredBattlePlayCardContainer.X = battlePlayCard.AgeTransform.X;
				HoveredBattlePlayCardContainer.PivotMode = AgePivotMode.TopLeft;
			}
			else
			{
				HoveredBattlePlayCardContainer.X = battlePlayCard.AgeTransform.X + (battlePlayCard.AgeTransform.Width - HoveredBattlePlayCardContainer.Width);
				HoveredBattlePlayCardContainer.PivotMode = AgePivotMode.TopRight;
			}
			// Resetting before starting replays the appear animation on every hover.
			HoveredBattlePlayCardContainer.ResetAllModifiers(true, false, true);
			HoveredBattlePlayCardContainer.StartAllModifiers(true, false);
		}
	}

	/// <summary>
	/// Unbinds the hover card and starts the container modifiers with false, the counterpart of the
	/// enter call.
	/// </summary>
	private void OnMouseLeavePlayCb(GameObject obj = null)
	{
		if (HoveredBattlePlayCard != null && HoveredBattlePlayCard.IsBound)
		{
			HoveredBattlePlayCard.Unbind();
			HoveredBattlePlayCardContainer.StartAllModifiers(false, false);
		}
	}

	/// <summary>
	/// A scale change only marks the window dirty so the next Refresh lays it out again.
	/// </summary>
	private void OnApplyHighDefinition(float scale)
	{
		base.Dirty = true;
	}

	private void Encounter_StateChanged(object sender, EncounterStateChangedEventArgs e)
	{
		base.Dirty = true;
	}

	private void Encounter_WarExhaustTrendDifferenceChange(object sender, System.EventArgs e)
	{
		base.Dirty = true;
	}
}
