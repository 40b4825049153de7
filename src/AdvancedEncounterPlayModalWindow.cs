/*
 * Drives the pre-battle setup window for one encounter, where the local player picks a battle play
 * against an enemy group and compares the two fleets before starting, retreating or closing.
 * OnBeginShow pulls the encounter from the bound NotificationBattleSetup, takes the left group as
 * the player and the right group as the enemy, builds the player's play cards and up to three
 * enemy plays from past battles, and picks an enemy play if it has none. It then binds the panels
 * and the 3D screen and fills the power gauges from cached ship data. Click callbacks change the
 * selected play, the ship distribution or the visible stats panel, then set Dirty so Refresh
 * updates the distribution icon and the sorting buttons. NotificationBattleSetup must be assigned
 * before the window is shown, and every close path goes through HandleInput with Exit.
 */
#region Options

#define ENABLE_DIAGNOSTICS

#endregion

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Amplitude;
using Amplitude.Extensions;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Gui.Tooltip;
using Amplitude.Unity.Simulation;
using Amplitude.Unity.Simulation.SimulationModifierDescriptors;
using Amplitude.Xml;


using UnityEngine;
using ReflectionHelper = Amplitude.Unity.Runtime.ReflectionHelper;
using Object = System.Object;
using Coroutine = UnityEngine.Coroutine;

/// <summary>
/// Modal window that also exposes the player's encounter entity GUID and currently selected play
/// definition to other code through ISelectedEncounterPlayProvider.
/// </summary>
public class AdvancedEncounterPlayModalWindow : GuiModalWindow, ISelectedEncounterPlayProvider
{
	#region Nested Classes

	/// <summary>
	/// Pairs an encounter group with the GUI wrapper of one play card, so the player and enemy card
	/// tables can be built from the same item type.
	/// </summary>
	class PlaySelectionData
	{
		public PlaySelectionData(EncounterGroup encounterGroup, GuiBattlePlayCard guiBattlePlayCard)
		{
			this.EncounterGroup = encounterGroup;
			this.GuiBattlePlayCard = guiBattlePlayCard;
			// Works out ownership once, at construction, by comparing the group leader's empire
			// with Gui.PlayerEmpire.
			this.IsPlayer = encounterGroup.Leader.Empire == Gui.PlayerEmpire;
		}

		public EncounterGroup EncounterGroup { get; private set; }
		public GuiBattlePlayCard GuiBattlePlayCard { get; private set; }
		public bool IsPlayer { get; private set; }
	}

	#endregion

	#region Constants

	/// <summary>
	/// Upper bound on enemy past plays shown. FillLastChosenPlaysForEnemy takes the smaller of this
	/// and the recorded count, so 5 recorded plays show 3 cards and 2 recorded plays show 2.
	/// </summary>
	public const int EnemyPlaysCount = 3;

	#endregion

	#region Serialized Fields

	public Transform PlayCardPrefab;
	public Transform PlayCardSimplePrefab;
	public AgePrimitiveLabel WindowTitleLabel;
	public AgePrimitiveLabel LocationLabel;
	public AgePrimitiveLabel ArenaNameLabel;
	public AgePrimitiveLabel ContenderInfoLabel;
	public AgePrimitiveLabel PlayerContenderLabel;
	public AgePrimitiveLabel EnemyContenderLabel;
	public AgeControlToggle ShowYourFleetsToggle;
	public BattleGroupInfoPanel PlayerBattleGroupInfoPanel;
	public BattleGroupSetupPanel PlayerBattleGroupSetupPanel;
	public AgeControlToggle ShowEnemyFleetsToggle;
	public BattleGroupInfoPanel EnemyBattleGroupInfoPanel;
	public BattleGroupSetupPanel EnemyBattleGroupSetupPanel;
	public AgeTransform PlayerPlaySelectionTable;
	public AgeTransform EnemyPlaySelectionTable;
	public AgeTransform EnemyDeckGroup;
	public AgeTransform EnemyBattlePlayCardContainer;
	public AgeTransform Container3D;
	public EncounterPlayScreen3D EncounterPlayScreen3D;
	public AgeTransform SortingButtonsGroup;
	public AgeTransform BestRangeSortingButton;
	public AgeTransform OptimalSortingButton;
	public AgeTransform BalancedSortingButton;
	public AgeTransform SelectedDistributionMethodIcon;
	public AgeTransform StatsTogglesGroup;
    public AgeControlToggle[] StatsToggles;
	public AgeTransform[] StatsPanels;
	public BattlePowerGauge BattlePowerGauge;
	public BattlePowerGauge EnergyPowerGauge;
	public BattlePowerGauge PhysicalPowerGauge;
	public BattlePowerGauge ShortRangePowerGauge;
	public BattlePowerGauge MediumRangePowerGauge;
	public BattlePowerGauge LongRangePowerGauge;
	public AgeControlToggle WatchBattleToggle;
	public AgeTransform StartBattleButton;
	public AgeTransform TimerGauge;
	public AgeTransform ArenaInfo;
	public AgeTransform PlayerPlaySelectionTableHighlightContainer;
	public AgeTransform EnemyPlaySelectionTableHighlightContainer;
	public AgePrimitiveLabel FightersStanceRatioLabel;

	#endregion

	#region Fields

	/// <summary>
	/// Handle to the running timer coroutine, kept so LaunchTimer can stop an earlier run before
	/// starting a new one; UpdateTimer_Coroutine clears it when it exits.
	/// </summary>
	private Coroutine timerCoroutine;
	private NotificationBattleSetup notificationBattleSetup;
	/// <summary>
	/// Index into both availablePlaysForPlayer and PlayerPlaySelectionTable.Children. The two line
	/// up because the table is filled from that list in the same order.
	/// </summary>
	private int selectedPlayerPlayIndex;
	private List<PlaySelectionData> availablePlaysForPlayer;
	/// <summary>
	/// Holds at most EnemyPlaysCount entries, in the order DepartmentOfDefense returns them.
	/// </summary>
	private List<PlaySelectionData> lastChosenPlaysForEnemy;
	/// <summary>
	/// Backing field for the lazily created hover preview card; see EnemyBattlePlayCard.
	/// </summary>
	private BattlePlayCard enemyBattlePlayCard;
	/// <summary>
	/// Shared index into StatsToggles and StatsPanels, which are matched by position. OnBeginShow
	/// does not reset it, so the last chosen panel stays selected across shows.
	/// </summary>
	private int selectedStatsPanelIndex;
	/// <summary>
	/// GUID of the encounter shown last. OnEndShow and DelayedRefresh compare it with the current
	/// encounter to choose between the full intro animation and a quick reset.
	/// </summary>
	private GameEntityGUID lastEncounterGUID;

	#endregion

	#region Properties

	public NotificationBattleSetup NotificationBattleSetup
	{
		get
		{
			return this.notificationBattleSetup;
		}
		// Moves the BattleStarted subscription from the old notification to the new one, so only
		// the current notification can close the window. Assigning null just unsubscribes.
		set
		{
			if (this.notificationBattleSetup != null)
			{
				this.notificationBattleSetup.BattleStarted -= this.NotificationBattleSetup_BattleStarted;
			}
			this.notificationBattleSetup = value;
			if (this.notificationBattleSetup != null)
			{
				this.notificationBattleSetup.BattleStarted += this.NotificationBattleSetup_BattleStarted;
			}
		}
	}

	/// <summary>
	/// Reads PlayerEncounterGroup, so it is only meaningful after OnBeginShow has set the groups.
	/// </summary>
	public GameEntityGUID PlayerEncounterEntityGUID
	{
		get
		{
			return this.PlayerEncounterGroup.EncounterEntityGUID;
		}
	}

	/// <summary>
	/// Resolves the selection through selectedPlayerPlayIndex, so it depends on that index being
	/// valid for availablePlaysForPlayer.
	/// </summary>
	public EncounterPlayDefinition SelectedPlayerPlayDefinition
	{
		get
		{
			return this.availablePlaysForPlayer[this.selectedPlayerPlayIndex].GuiBattlePlayCard.EncounterPlayDefinition;
		}
	}

	public Encounter Encounter { get; private set; }

	public EncounterGroup PlayerEncounterGroup { get; private set; }

	public EncounterGroup EnemyEncounterGroup { get; private set; }

	/// <summary>
	/// On first access, creates the hover card under EnemyBattlePlayCardContainer, puts it at the
	/// container's origin and resets the container's modifiers. Later accesses return the same
	/// instance.
	/// </summary>
	private BattlePlayCard EnemyBattlePlayCard
	{
		get
		{
			if (enemyBattlePlayCard == null)
			{
				this.enemyBattlePlayCard = this.EnemyBattlePlayCardContainer.InstantiateChild<BattlePlayCard>(this.PlayCardPrefab, "EnemyPlayCard");
				this.enemyBattlePlayCard.AgeTransform.X = 0f;
				this.enemyBattlePlayCard.AgeTransform.Y = 0f;
				this.EnemyBattlePlayCardContainer.ResetAllModifiers(true, false, true);
			}
			return this.enemyBattlePlayCard;
		}
	}

    private Empire PlayerLeaderEmpire
	{
		get
		{
			return this.PlayerEncounterGroup.Leader.Empire;
		}
	}

    private Empire EnemyLeaderEmpire
	{
		get
		{
            return this.EnemyEncounterGroup.Leader.Empire;
		}
	}

	private IEnumerable<IEncounterShipRequestedData> PlayerShipsData { get; set; }

	private IEnumerable<IEncounterShipRequestedData> EnemyShipsData { get; set; }

	/// <summary>
	/// Prefix passed to EncounterPlayScreen3D with every bind, grouping the tutorial keys used by
	/// this window.
	/// </summary>
	private String TutorialKeyPrefix
	{
		get
		{
			return "AdvancedPlay";
		}
	}

	#endregion

	#region Methods

	/// <summary>
	/// Exit or right-click turns the battle-setup notification off before base handling. The back,
	/// auto-start and battle-started paths all reach this through InputAction.Exit.
	/// </summary>
	public override bool HandleInput(StaticString inputAction)
	{
		if (inputAction == InputAction.Exit || inputAction == InputAction.RightClick)
		{
			Gui.GuiNotificationService.ToggleGuiNotification(NotificationBattleSetup, false);
		}
		return base.HandleInput(inputAction);
	}

	/// <summary>
	/// After the base load, copies the GUI service's tooltip delay into every modifier start delay
	/// of the enemy preview container, so the hover preview waits as long as a tooltip. Nothing is
	/// changed if the service does not implement IGuiTooltipDelayProvider.
	/// </summary>
	protected override IEnumerator Load()
	{
		yield return base.Load();
		var guiTooltipDelayProvider = Gui.GuiService as IGuiTooltipDelayProvider;
		if (guiTooltipDelayProvider != null)
		{
			for (int i = 0; i < this.EnemyBattlePlayCardContainer.AgeFirstModifierSet.ModifierItems.Length; i++)
			{
				AgeModifierItem modifierItem = this.EnemyBattlePlayCardContainer.AgeFirstModifierSet.ModifierItems[i];
				modifierItem.StartDelay = guiTooltipDelayProvider.TooltipDelay;
			}
		}
	}

	protected override void OnBeginShow(bool instant)
	{
		Gui.AssertNotNull(this.NotificationBattleSetup);
		// Without an encounter the window logs, hides itself and returns before base.OnBeginShow,
		// so none of the later binding runs.
		this.Encounter = this.NotificationBattleSetup.GetEncounter();
		if (this.Encounter == null)
		{
			Gui.LogWarning("Trying to show a BattleSetupNotificationWindow without any encounter.");
			Gui.GuiService.HideWindow(this, false);
			return;
		}
		// The notification's left index selects the player's group and the right index selects the
		// enemy's group.
		this.PlayerEncounterGroup = this.Encounter.Groups[this.NotificationBattleSetup.LeftEmpireGroupIndex];
		this.EnemyEncounterGroup = this.Encounter.Groups[this.NotificationBattleSetup.RightEmpireGroupIndex];

		// Lets an automatic battle start close the window. OnBeginHide removes this handler again.
		this.PlayerEncounterGroup.Encounter.BattleAutoStart += this.EncounterContender_BattleAutoStart;

		// Both lists must be filled here, before the enemy fallback below reads
		// lastChosenPlaysForEnemy and before the card tables are built.
		this.FillAvailablePlaysForPlayer(ref this.selectedPlayerPlayIndex, ref this.availablePlaysForPlayer);
		this.FillLastChosenPlaysForEnemy(out this.lastChosenPlaysForEnemy);

		// Force a play selection for the enemy if they haven't chosen a play yet
		if (this.EnemyEncounterGroup.Setup.PlayDefinition == null)
		{
			// Fallback order is the enemy's most recent past play, then its first available play.
			// If neither exists, null is passed to SetSetupPlay.
			EncounterPlayDefinition encounterPlayDefinition = null;
			if (this.lastChosenPlaysForEnemy.Count > 0)
			{
				encounterPlayDefinition = this.lastChosenPlaysForEnemy[0].GuiBattlePlayCard.EncounterPlayDefinition;
			}
			else if (this.EnemyEncounterGroup.AvailablePlays.Count > 0)
			{
				encounterPlayDefinition = this.EnemyEncounterGroup.AvailablePlays[0];
			}
			this.EnemyEncounterGroup.SetSetupPlay(encounterPlayDefinition);
		}

		// Each setup panel is bound with the opposing side's leader empire.
		this.PlayerBattleGroupSetupPanel.Bind(this.PlayerEncounterGroup, this.EnemyLeaderEmpire);
		this.EnemyBattleGroupSetupPanel.Bind(this.EnemyEncounterGroup, this.PlayerLeaderEmpire);

		base.OnBeginShow(instant);

		// Schedules Refresh, which places the distribution icon and enables or disables the
		// sorting buttons.
		this.Dirty = true;

		this.Container3D.StartAllModifiers(true, false);

		// Setup panels start hidden; the two fleet toggles show them through
		// OnShowReinforcementsCb and OnShowEnemyFleetsCb.
		this.PlayerBattleGroupSetupPanel.Hide(true);
		this.EnemyBattleGroupSetupPanel.Hide(true);

		this.PlayerBattleGroupInfoPanel.Bind(this.PlayerEncounterGroup);
		this.EnemyBattleGroupInfoPanel.Bind(this.EnemyEncounterGroup);
		this.PlayerBattleGroupInfoPanel.RefreshNow();
		this.EnemyBattleGroupInfoPanel.RefreshNow();
		this.PlayerBattleGroupInfoPanel.Show(true);
		this.EnemyBattleGroupInfoPanel.Show(true);

		// Children must be reserved before BindPlayCard runs on them, and arranged before
		// centering, because centering uses the arranged width.
		this.PlayerPlaySelectionTable.ReserveChildren(this.availablePlaysForPlayer.Count, this.PlayCardPrefab, "PlayerPlayCard");
		this.PlayerPlaySelectionTable.RefreshChildrenIList(this.availablePlaysForPlayer, this.BindPlayCard);
		this.PlayerPlaySelectionTable.ArrangeChildren(false);
		PlayerPlaySelectionTable.CenterOnParentHorizontally();

		// Range check before turning on the remembered card. BindPlayCard has just set every
		// toggle to off.
		if (this.selectedPlayerPlayIndex >= 0 && this.selectedPlayerPlayIndex < this.PlayerPlaySelectionTable.Children.Count)
		{
			this.PlayerPlaySelectionTable.Children[this.selectedPlayerPlayIndex].GetComponent<BattlePlayCard>().Toggle.State = true;
		}

		if (this.lastChosenPlaysForEnemy.Count > 0)
		{
			this.EnemyDeckGroup.Visible = true;
			this.EnemyPlaySelectionTable.ReserveChildren(this.lastChosenPlaysForEnemy.Count, this.PlayCardSimplePrefab, "EnemyPlayCard");
			this.EnemyPlaySelectionTable.RefreshChildrenIList(this.lastChosenPlaysForEnemy, this.BindEnemyPlayCard);
			this.EnemyPlaySelectionTable.ArrangeChildren(false);
			// Puts the hover preview just below the enemy table. For example, table Y 100, height
			// 80 and margin 10 give a container Y of 190.
			this.EnemyBattlePlayCardContainer.Y = this.EnemyPlaySelectionTable.Y + this.EnemyPlaySelectionTable.Height + this.EnemyBattlePlayCardContainer.PixelMarginTop;
		}
		else
		{
			this.EnemyDeckGroup.Visible = false;
		}

		this.EncounterPlayScreen3D.OnShow(this, this.PlayerEncounterGroup, this.EnemyEncounterGroup, true, this.TutorialKeyPrefix);

		// The timer gauge is shown, and its coroutine started, only for time-limited setups.
		this.TimerGauge.Visible = this.NotificationBattleSetup.IsTimeLimited;
		if (this.NotificationBattleSetup.IsTimeLimited)
		{
			this.LaunchTimer();
		}

		GuiBattleHelpers.RefreshLocationAndArena(this.Encounter, this.LocationLabel, this.LocationLabel.AgeTransform.AgeTooltip, this.ArenaNameLabel, this.ArenaNameLabel.AgeTransform.AgeTooltip);

		// Ship data is cached here because RefreshDamageStats, RefreshRangeStats and
		// RefreshFightersStanceRatio read these properties, so this must come before those calls.
		this.PlayerShipsData = this.PlayerEncounterGroup.Setup.GetShipsData();
		this.EnemyShipsData = this.EnemyEncounterGroup.Setup.GetShipsData();

		this.BattlePowerGauge.Refresh(this.PlayerEncounterGroup, this.EnemyEncounterGroup, true, false);
		RefreshDamageStats();
		RefreshRangeStats();

		// Turns every stats panel off, then turns the remembered one back on. This relies on
		// StatsToggles and StatsPanels having the same length.
		for (int i = 0; i < this.StatsToggles.Length; i++)
		{
			this.StatsToggles[i].State = false;
			this.StatsPanels[i].Visible = false;
		}
		this.StatsToggles[this.selectedStatsPanelIndex].State = true;
		this.StatsPanels[this.selectedStatsPanelIndex].Visible = true;

		this.StatsTogglesGroup.ArrangeChildren(false);
		this.StatsTogglesGroup.CenterOnParentHorizontally();

		RefreshFightersStanceRatio();

		// Kept hidden at this point; OnEndShow makes both visible again.
		this.EncounterPlayScreen3D.AgeTransform.Visible = false;
		this.MainContainer.Visible = false;
	}

	protected override void OnEndShow()
	{
		base.OnEndShow();

		this.MainContainer.Visible = true;
		this.EncounterPlayScreen3D.AgeTransform.Visible = true;

		// For a different encounter, the main container and the 3D screen start their modifiers
		// from the beginning. Reopening the same encounter resets them instead. The enemy preview
		// container is reset in both cases.
		if (lastEncounterGUID != this.Encounter.GUID)
		{
			this.MainContainer.StartAllModifiers(true, true);
			this.EncounterPlayScreen3D.AgeTransform.StartAllModifiers(true, true);
			this.EnemyBattlePlayCardContainer.ResetAllModifiers(true, false, true);
		}
		else
		{
			this.MainContainer.ResetAllModifiers(false, true, true);
			this.EncounterPlayScreen3D.AgeTransform.ResetAllModifiers(false, true, true);
			this.EnemyBattlePlayCardContainer.ResetAllModifiers(true, false, true);
		}
		// Started before lastEncounterGUID is updated. Unity runs a coroutine up to its first
		// yield immediately, so DelayedRefresh still compares against the previous encounter.
		StartCoroutine(DelayedRefresh());

		lastEncounterGUID = this.Encounter.GUID;
	}

	protected override void OnBeginHide(bool instant)
	{
		// Undoes the BattleAutoStart subscription made in OnBeginShow.
		this.PlayerEncounterGroup?.Encounter.BattleAutoStart -= this.EncounterContender_BattleAutoStart;

		base.OnBeginHide(instant);
		// Container3D's modifiers are started with false only on a non-instant hide, mirroring the
		// true call in OnBeginShow.
		if (!instant)
		{
			this.Container3D.StartAllModifiers(false, false);
		}
	}

	protected override void OnEndHide()
	{
		base.OnEndHide();

		// Resets both fleet toggles so the next show starts with the setup panels collapsed,
		// matching the Hide calls in OnBeginShow.
		this.ShowYourFleetsToggle.State = false;
		this.ShowEnemyFleetsToggle.State = false;

		if (this.EncounterPlayScreen3D != null)
		{
			this.EncounterPlayScreen3D.OnHide();
		}

		this.PlayerBattleGroupInfoPanel.Unbind();
		this.EnemyBattleGroupInfoPanel.Unbind();
		this.PlayerBattleGroupInfoPanel.Hide(true);
		this.EnemyBattleGroupInfoPanel.Hide(true);
	}

	protected override void Refresh()
	{
		base.Refresh();

		// Reads the persisted watch-battle choice, which OnSwitchWatchBattleCb writes, and
		// defaults to false when nothing is stored.
		this.WatchBattleToggle.State = Amplitude.Unity.Framework.Application.Registry.GetValue<bool>(BattleSetupNotificationWindow.WatchSpaceBattleToggleRegistryPath, false);
		this.EncounterPlayScreen3D.Refresh();

		// Update distribution method icon
		if (this.PlayerEncounterGroup.Setup.CurrentDistributionMethod != EncounterGroupSetup.ShipsDistributionMethod.None)
		{
			this.SelectedDistributionMethodIcon.Visible = true;
			AgeTransform dockObject = null;
			switch (this.PlayerEncounterGroup.Setup.CurrentDistributionMethod)
			{
				case EncounterGroupSetup.ShipsDistributionMethod.Balanced:
					dockObject = this.BalancedSortingButton;
					break;
				case EncounterGroupSetup.ShipsDistributionMethod.BestRanges:
					dockObject = this.BestRangeSortingButton;
					break;
				case EncounterGroupSetup.ShipsDistributionMethod.Optimal:
					dockObject = this.OptimalSortingButton;
					break;
			}
			if (dockObject != null)
			{
				// Centers the icon under the matching button. For example, button X 200, button
				// width 60 and icon width 20 give 200 + 30 - 10 = 220.
				this.SelectedDistributionMethodIcon.X = dockObject.X + dockObject.Width * 0.5f - this.SelectedDistributionMethodIcon.Width * 0.5f;
			}
		}
		else
		{
			this.SelectedDistributionMethodIcon.Visible = false;
		}

		// Disable sorting buttons unless there is more than one valid flotilla
		bool hasFlotillas = this.PlayerEncounterGroup.Setup.ValidFlotillasCount > 1;
		this.SortingButtonsGroup.Enable = hasFlotillas;
	}

	/// <summary>
	/// For each range, the player and enemy average efficiencies go to the gauge, and the gauge's
	/// max ratio places that range between the lowest and highest of the three per-range means.
	/// Example: short 0.8/0.6 gives 0.7, medium 0.4/0.4 gives 0.4, long 0.2/0.4 gives 0.3, so min
	/// 0.3 and max 0.7 produce ratios 1, 0.25 and 0. When all three means are equal, every ratio is
	/// 0.5.
	/// </summary>
	private void RefreshRangeStats()
	{
		// Range efficiencies defined by average efficiency for each fleet
		float averageShortRangePlayer = GuiBattleHelpers.GetAverageRangeEfficiency(this.PlayerShipsData, GuiShip.ShipEfficiencyRange.Short.ToString());
		// The range is identified by the enum name as a string, for example "Medium".
		float averageShortRangeEnemy = GuiBattleHelpers.GetAverageRangeEfficiency(this.EnemyShipsData, GuiShip.ShipEfficiencyRange.Short.ToString());
		float averageMediumRangePlayer = GuiBattleHelpers.GetAverageRangeEfficiency(this.PlayerShipsData, GuiShip.ShipEfficiencyRange.Medium.ToString());
		float averageMediumRangeEnemy = GuiBattleHelpers.GetAverageRangeEfficiency(this.EnemyShipsData, GuiShip.ShipEfficiencyRange.Medium.ToString());
		float averageLongRangePlayer = GuiBattleHelpers.GetAverageRangeEfficiency(this.PlayerShipsData, GuiShip.ShipEfficiencyRange.Long.ToString());
		float averageLongRangeEnemy = GuiBattleHelpers.GetAverageRangeEfficiency(this.EnemyShipsData, GuiShip.ShipEfficiencyRange.Long.ToString());

		// Compute max display value to normalize ratios
		float shortRangeSum = (averageShortRangePlayer + averageShortRangeEnemy) * 0.5f;
		float mediumRangeSum = (averageMediumRangePlayer + averageMediumRangeEnemy) * 0.5f;
		float longRangeSum = (averageLongRangePlayer + averageLongRangeEnemy) * 0.5f;
		float minValue = Mathf.Min(shortRangeSum, mediumRangeSum, longRangeSum);
		float maxValue = Mathf.Max(shortRangeSum, mediumRangeSum, longRangeSum);
		Color playerColor = this.PlayerLeaderEmpire.Color;
		Color enemyColor = this.EnemyLeaderEmpire.Color;

		// Compute player and enemy ratio for short range power
		float shortRangeMaxRatio = (maxValue > minValue) ? (shortRangeSum - minValue) / (maxValue - minValue) : 0.5f;
		this.ShortRangePowerGauge.Refresh(averageShortRangePlayer, playerColor, averageShortRangeEnemy, enemyColor, shortRangeMaxRatio, false);

		// Compute player and enemy ratio for medium range power
		float mediumRangeMaxRatio = (maxValue > minValue) ? (mediumRangeSum - minValue) / (maxValue - minValue) : 0.5f;
		this.MediumRangePowerGauge.Refresh(averageMediumRangePlayer, playerColor, averageMediumRangeEnemy, enemyColor, mediumRangeMaxRatio, false);

		// Compute player and enemy ratio for long range power
		float longRangeMaxRatio = (maxValue > minValue) ? (longRangeSum - minValue) / (maxValue - minValue) : 0.5f;
		this.LongRangePowerGauge.Refresh(averageLongRangePlayer, playerColor, averageLongRangeEnemy, enemyColor, longRangeMaxRatio, false);
	}

	/// <summary>
	/// Each side's damage is its offense minus the opponent's defense, floored at zero, and each
	/// gauge is scaled against the larger per-type total. Example: player energy offense 100
	/// against enemy energy defense 30 gives 70, and enemy offense 20 against player defense 50
	/// gives 0, so the energy total is 70. A physical total of 50 then gives ratios 1 and about
	/// 0.71. If both totals are 0, both ratios are 0.5.
	/// </summary>
	private void RefreshDamageStats()
	{
		// Compute power values by fleet
		float playerEnergyOffensivePower, playerEnergyDefensivePower, playerPhysicalOffensivePower, playerPhysicalDefensivePower;
		float enemyEnergyOffensivePower, enemyEnergyDefensivePower, enemyPhysicalOffensivePower, enemyPhysicalDefensivePower;
		GetModulesPowerValuesByFleet(this.PlayerShipsData, out playerEnergyOffensivePower, out playerEnergyDefensivePower, out playerPhysicalOffensivePower, out playerPhysicalDefensivePower);
		GetModulesPowerValuesByFleet(this.EnemyShipsData, out enemyEnergyOffensivePower, out enemyEnergyDefensivePower, out enemyPhysicalOffensivePower, out enemyPhysicalDefensivePower);

		// Compute final values based on "final damage = own offense - opponent defense"
		float finalEnergyDamagePlayer = Mathf.Max(playerEnergyOffensivePower - enemyEnergyDefensivePower, 0f);
		float finalEnergyDamageEnemy = Mathf.Max(enemyEnergyOffensivePower - playerEnergyDefensivePower, 0f);
		float finalEnergyDamageRatio = finalEnergyDamagePlayer + finalEnergyDamageEnemy;
		float finalPhysicalDamagePlayer = Mathf.Max(playerPhysicalOffensivePower - enemyPhysicalDefensivePower, 0f);
		float finalPhysicalDamageEnemy = Mathf.Max(enemyPhysicalOffensivePower - playerPhysicalDefensivePower, 0f);
		float finalPhysicalDamageRatio = finalPhysicalDamagePlayer + finalPhysicalDamageEnemy;

		// Compute ratios to refresh gauges
		float maxRatio = Mathf.Max(finalEnergyDamageRatio, finalPhysicalDamageRatio);
		float finalEnergyDamageMaxRatio = (maxRatio > 0f) ? finalEnergyDamageRatio / maxRatio : 0.5f;
		float finalPhysicalDamageMaxRatio = (maxRatio > 0f) ? finalPhysicalDamageRatio / maxRatio : 0.5f;
		this.EnergyPowerGauge.Refresh(finalEnergyDamagePlayer, this.PlayerLeaderEmpire.Color, finalEnergyDamageEnemy, this.EnemyLeaderEmpire.Color, finalEnergyDamageMaxRatio, false);
		this.PhysicalPowerGauge.Refresh(finalPhysicalDamagePlayer, this.PlayerLeaderEmpire.Color, finalPhysicalDamageEnemy, this.EnemyLeaderEmpire.Color, finalPhysicalDamageMaxRatio, false);
	}
	/// <summary>
	/// Adds up module powers over every section of every ship. A module adds its offensive value to
	/// each weapon type whose flag is above zero and its defensive value to each defense type whose
	/// flag is above zero, so one module can count toward several sums. An empty fleet gives four
	/// zeros.
	/// </summary>
	private void GetModulesPowerValuesByFleet(IEnumerable<IEncounterShipRequestedData> shipsData, out float energyOffensivePower, out float energyDefensivePower, out float physicalOffensivePower, out float physicalDefensivePower)
	{
		energyOffensivePower = 0f;
		energyDefensivePower = 0f;
		physicalOffensivePower = 0f;
		physicalDefensivePower = 0f;
		foreach (IEncounterShipRequestedData shipData in shipsData)
		{
			for (int i = 0; i < shipData.Ship.Sections.Length; i++)
			{
				ShipSection section = shipData.Ship.Sections[i];
				for (int j = 0; j < section.Modules.Count; j++)
				{
					Module module = section.Modules[j];
					float offensiveMilitaryPower = module.GetPropertyValue("OffensiveMilitaryPower");
					float defensiveMilitaryPower = module.GetPropertyValue("DefensiveMilitaryPower");
					if (module.GetPropertyValue("WeaponTypeEnergy") > 0f)
					{
						energyOffensivePower += offensiveMilitaryPower;
					}
					if (module.GetPropertyValue("DefenseTypeEnergy") > 0f)
					{
						energyDefensivePower += defensiveMilitaryPower;
					}
					if (module.GetPropertyValue("WeaponTypePhysical") > 0f)
					{
						physicalOffensivePower += offensiveMilitaryPower;
					}
					if (module.GetPropertyValue("DefenseTypePhysical") > 0f)
					{
						physicalDefensivePower += defensiveMilitaryPower;
					}
				}
			}
		}
	}

	/// <summary>
	/// The opposing empire passed to the card is the enemy leader for the player's own group and
	/// the player leader otherwise. The toggle is shown and reset to off; OnBeginShow later turns
	/// on the selected card.
	/// </summary>
	private void BindPlayCard(AgeTransform tableItem, PlaySelectionData playSelectionData, int index)
	{
		BattlePlayCard battlePlayCard = tableItem.GetComponent<BattlePlayCard>();
		if (battlePlayCard != null)
		{
            Empire bindEmpire = playSelectionData.EncounterGroup == this.PlayerEncounterGroup ? this.EnemyLeaderEmpire : this.PlayerLeaderEmpire;
			battlePlayCard.Bind(this, new GuiBattlePlaySlot(playSelectionData.GuiBattlePlayCard), playSelectionData.EncounterGroup.Leader.Empire, false, false, index, null, bindEmpire, playSelectionData.EncounterGroup.Setup.FlotillaSetups);
			battlePlayCard.Toggle.Visible = true;
			battlePlayCard.Toggle.State = false;
			// Append mouse over callbacks if not a player card
			if (playSelectionData.EncounterGroup.Leader.Empire != Gui.PlayerEmpire)
			{
				// For cards not owned by the player, hover events are routed by method name to
				// OnMouseEnterEnemyPlayCb and OnMouseLeaveEnemyPlayCb on this window's GameObject.
				battlePlayCard.MyDraggableItem.DragArea.OnMouseEnterObject = this.gameObject;
				battlePlayCard.MyDraggableItem.DragArea.OnMouseEnterMethod = "OnMouseEnterEnemyPlayCb";
				battlePlayCard.MyDraggableItem.DragArea.OnMouseLeaveObject = this.gameObject;
				battlePlayCard.MyDraggableItem.DragArea.OnMouseLeaveMethod = "OnMouseLeaveEnemyPlayCb";
			}
		}
	}

	/// <summary>
	/// Binds like a player card, then anchors the card's tooltip at the top.
	/// </summary>
	private void BindEnemyPlayCard(AgeTransform tableItem, PlaySelectionData playSelectionData, int index)
	{
		this.BindPlayCard(tableItem, playSelectionData, index);

		// Override some stuff for last plays
		BattlePlayCard battlePlayCard = tableItem.GetComponent<BattlePlayCard>();
		if (battlePlayCard != null)
		{
			battlePlayCard.Tooltip.AnchorMode = AgeTooltipAnchorMode.Top;
		}
	}

	/// <summary>
	/// Null play definitions are skipped, so list positions can differ from AvailablePlays
	/// positions. The selected index is found by name against the group's current setup play and
	/// falls back to 0 when no setup play is set or none matches.
	/// </summary>
	private void FillAvailablePlaysForPlayer(ref int selectedPlayIndex, ref List<PlaySelectionData> availablePlays)
	{
		availablePlays = new List<PlaySelectionData>();
		for (int i = 0; i < this.PlayerEncounterGroup.AvailablePlays.Count; i++)
		{
			EncounterPlayDefinition encounterPlayDefinition = this.PlayerEncounterGroup.AvailablePlays[i];
			if (encounterPlayDefinition != null)
			{
				availablePlays.Add(new PlaySelectionData(this.PlayerEncounterGroup, Gui.GuiWrapperProviderService.GetGuiBattlePlayCard(encounterPlayDefinition)));
			}
		}
		if(availablePlays != null)
		{
			selectedPlayIndex = 0;
			for (int i = 0; i < availablePlays.Count; i++)
			{
				if (this.PlayerEncounterGroup.Setup.PlayDefinition != null && this.PlayerEncounterGroup.Setup.PlayDefinition.Name == availablePlays[i].GuiBattlePlayCard.Name)
				{
					selectedPlayIndex = i;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Asks the enemy leader's DepartmentOfDefense for its recorded play choices against the
	/// player's empire index and keeps the first EnemyPlaysCount of them. A null result leaves the
	/// list empty.
	/// </summary>
	private void FillLastChosenPlaysForEnemy(out List<PlaySelectionData> lastPlays)
	{
		lastPlays = new List<PlaySelectionData>();

		// Gather last used plays by this empire
		DepartmentOfDefense doD = this.EnemyLeaderEmpire.GetAgency<DepartmentOfDefense>();
		List<DepartmentOfDefense.PlaySelectionCounter> lastChosenPlays = doD.GetPlaySelectionsDataAgainstEmpire(this.PlayerLeaderEmpire.Index);
		if (lastChosenPlays != null)
		{
			int numPlaysToDisplay = Mathf.Min(lastChosenPlays.Count, EnemyPlaysCount);

			for (int i = 0; i < numPlaysToDisplay; i++)
			{
				lastPlays.Add(new PlaySelectionData(this.EnemyEncounterGroup, Gui.GuiWrapperProviderService.GetGuiBattlePlayCard(lastChosenPlays[i].PlayName)));
			}
		}
	}

	/// <summary>
	/// The label appears only when at least one player ship has a fighter count above zero and a
	/// play is selected. The two ratios add up the values of every single modifier aimed at the
	/// offensive or defensive fighter stance property in the selected play's estimated modifiers,
	/// computed here with a null enemy play.
	/// </summary>
	private void RefreshFightersStanceRatio()
	{
		bool hasFighters = false;
		foreach (IEncounterShipRequestedData shipData in this.PlayerShipsData)
		{
			if (shipData.GetPropertyValue(SimulationProperties.Ship.FighterUnitsCount) > 0f)
			{
				hasFighters = true;
				break;
			}
		}
		this.FightersStanceRatioLabel.Visible = (hasFighters && this.SelectedPlayerPlayDefinition != null);

		if (this.FightersStanceRatioLabel.Visible)
		{
			// Extract ratio from play's modifiers
			float offensiveFightersRatio = 0f;
			float defensiveFightersRatio = 0f;
			IEnumerable<SimulationDescriptor> simulationDescriptorsPersistentModifiers = this.SelectedPlayerPlayDefinition.GetEstimatedModifiersFromEnemyPlay(null);
			foreach (SimulationDescriptor simulationDescriptor in simulationDescriptorsPersistentModifiers)
			{
				for (int i = 0; i < simulationDescriptor.SimulationModifierDescriptors.Length; i++)
				{
					SingleSimulationModifierDescriptor singleSimulationModifierDescriptor = simulationDescriptor.SimulationModifierDescriptors[i] as SingleSimulationModifierDescriptor;
					if (singleSimulationModifierDescriptor != null)
					{
						// FightersWithOffensiveStanceRatio => Offensive fighters
						// FightersWithDefensiveStanceRatio => Defensive fighters
						if (singleSimulationModifierDescriptor.TargetPropertyName == SimulationProperties.EncounterGroup.FightersWithOffensiveStanceRatio)
						{
							offensiveFightersRatio += singleSimulationModifierDescriptor.ValueAsFloat;
						}
						else if (singleSimulationModifierDescriptor.TargetPropertyName == SimulationProperties.EncounterGroup.FightersWithDefensiveStanceRatio)
						{
							defensiveFightersRatio += singleSimulationModifierDescriptor.ValueAsFloat;
						}
					}
				}
			}

			// Refresh label
			this.FightersStanceRatioLabel.Text = Gui.Localize("%AdvancedPlayModalWindowFighterDistributionTitle", offensiveFightersRatio.ToString(0, true), defensiveFightersRatio.ToString(0, true));
		}
	}

	/// <summary>
	/// Stops any earlier timer run first, so only one coroutine ever writes to the gauge.
	/// </summary>
	private void LaunchTimer()
	{
		if (this.timerCoroutine != null)
		{
			base.StopCoroutine(this.timerCoroutine);
			this.timerCoroutine = null;
		}
		this.timerCoroutine = base.StartCoroutine(this.UpdateTimer_Coroutine());
	}

	/// <summary>
	/// Each frame the gauge spans from 50 - 50r to 50 + 50r percent, where r is the share of time
	/// left. For example, r = 0.6 gives 20 to 80, and r = 0 collapses both edges to 50. The loop
	/// ends once the window is no longer shown and then clears the handle.
	/// </summary>
	private IEnumerator UpdateTimer_Coroutine()
	{
		while (Shown)
		{
			float remainingTimeRatio = this.NotificationBattleSetup.GetTimeLeftRatio();
			this.TimerGauge.PercentLeft = 50f - 50f * remainingTimeRatio;
			this.TimerGauge.PercentRight = 50f + 50f * remainingTimeRatio;
			yield return null;
		}
		this.timerCoroutine = null;
		yield break;
	}

	#region Callbacks

	private void OnClickPlayCb(GameObject obj)
	{
		Gui.AssertNotNull(obj);

		BattlePlayCard battlePlayCard = obj.GetComponent<BattlePlayCard>();
		Gui.AssertNotNull(battlePlayCard);

		// Select new play if clicked
		Gui.PlaySound(2377587757u);
		// Clicking the selected card again plays the sound, sends the tutorial event and sets
		// Dirty, but leaves the play unchanged. A different card turns off the old toggle, stores
		// the new play in the group setup, rebinds the 3D screen and recomputes the fighter stance
		// label.
		if (battlePlayCard.Index != this.selectedPlayerPlayIndex)
		{
			if (this.selectedPlayerPlayIndex >= 0 && this.selectedPlayerPlayIndex < this.PlayerPlaySelectionTable.Children.Count)
			{
				this.PlayerPlaySelectionTable.Children[this.selectedPlayerPlayIndex].GetComponent<BattlePlayCard>().Toggle.State = false;
			}
			this.selectedPlayerPlayIndex = battlePlayCard.Index;
			this.PlayerEncounterGroup.SetSetupPlay(battlePlayCard.GuiBattlePlaySlot.GuiCard.EncounterPlayDefinition);
			this.EncounterPlayScreen3D.BindEncounterGroup(this.PlayerEncounterGroup, this.EnemyEncounterGroup, true, this.TutorialKeyPrefix);
			RefreshFightersStanceRatio();
		}

		IEventService eventService = Services.GetService<IEventService>();
		if (eventService != null)
		{
			eventService.Notify(new EventTutorial_AdvancedBattleSetupElementSelected(Gui.PlayerEmpire, EventTutorial_AdvancedBattleSetupElementSelected.ElementName.BattlePlan));
		}

		this.Dirty = true;
	}

	private void OnBackCb(GameObject obj = null)
	{
		// Closing goes through HandleInput so the notification is toggled off as well.
		this.HandleInput(InputAction.Exit);
	}
	/// <summary>
	/// Shows or hides the player's setup panel to match the toggle. The tutorial event is sent only
	/// when the panel opens.
	/// </summary>
	private void OnShowReinforcementsCb(GameObject obj = null)
	{
		if (this.ShowYourFleetsToggle.State)
		{
			this.PlayerBattleGroupSetupPanel.Show();
			IEventService eventService = Services.GetService<IEventService>();
			if (eventService != null)
			{
				eventService.Notify(new EventTutorial_AdvancedBattleSetupElementSelected(Gui.PlayerEmpire, EventTutorial_AdvancedBattleSetupElementSelected.ElementName.Reinforcements));
			}
		}
		else
		{
			this.PlayerBattleGroupSetupPanel.Hide();
		}
	}

	/// <summary>
	/// Same pattern as OnShowReinforcementsCb, applied to the enemy setup panel.
	/// </summary>
	private void OnShowEnemyFleetsCb(GameObject obj = null)
	{
		if (this.ShowEnemyFleetsToggle.State)
		{
			this.EnemyBattleGroupSetupPanel.Show();
			IEventService eventService = Services.GetService<IEventService>();
			if (eventService != null)
			{
				eventService.Notify(new EventTutorial_AdvancedBattleSetupElementSelected(Gui.PlayerEmpire, EventTutorial_AdvancedBattleSetupElementSelected.ElementName.EnemyFleets));
			}
		}
		else
		{
			this.EnemyBattleGroupSetupPanel.Hide();
		}
	}

	private void OnSwitchWatchBattleCb(GameObject obj = null)
	{
		// Saves the toggle state where Refresh reads it back, so the choice carries over to later
		// windows.
		Amplitude.Unity.Framework.Application.Registry.SetValue<bool>(BattleSetupNotificationWindow.WatchSpaceBattleToggleRegistryPath, this.WatchBattleToggle.State);
		Gui.PlaySound(1627673176u);
	}

	private void OnStartBattleCb(GameObject obj)
	{
		// The battle itself is started by the notification; this window closes when the
		// notification raises BattleStarted.
		this.NotificationBattleSetup.StartBattle();
		Gui.PlaySound(1788294083u);
	}

	private void OnRetreatCb(GameObject obj = null)
	{
		// Retreat is delegated to the notification.
		this.NotificationBattleSetup.Retreat();
		Gui.PlaySound(2815364156u);
	}

	private void OnSortBestRangeCb(GameObject obj)
	{
		// Each sorting callback stores its distribution method, rebinds the 3D screen to show the
		// new ship layout and sets Dirty so Refresh moves the selection icon under the matching
		// button.
		this.PlayerEncounterGroup.Setup.SetShipDistributionMethod(EncounterGroupSetup.ShipsDistributionMethod.BestRanges);
		this.EncounterPlayScreen3D.BindEncounterGroup(this.PlayerEncounterGroup, this.EnemyEncounterGroup, true, this.TutorialKeyPrefix);
		this.Dirty = true;
		Gui.PlaySound(904478815u);

		IEventService eventService = Services.GetService<IEventService>();
		if (eventService != null)
		{
			eventService.Notify(new EventTutorial_AdvancedBattleSetupElementSelected(Gui.PlayerEmpire, EventTutorial_AdvancedBattleSetupElementSelected.ElementName.Sorting));
		}
	}

	private void OnSortOptimalRangeCb(GameObject obj)
	{
		this.PlayerEncounterGroup.Setup.SetShipDistributionMethod(EncounterGroupSetup.ShipsDistributionMethod.Optimal);
		this.EncounterPlayScreen3D.BindEncounterGroup(this.PlayerEncounterGroup, this.EnemyEncounterGroup, true, this.TutorialKeyPrefix);
		this.Dirty = true;
		Gui.PlaySound(904478815u);

		IEventService eventService = Services.GetService<IEventService>();
		if (eventService != null)
		{
			eventService.Notify(new EventTutorial_AdvancedBattleSetupElementSelected(Gui.PlayerEmpire, EventTutorial_AdvancedBattleSetupElementSelected.ElementName.Sorting));
		}
	}

	private void OnSortBalancedRangeCb(GameObject obj)
	{
		this.PlayerEncounterGroup.Setup.SetShipDistributionMethod(EncounterGroupSetup.ShipsDistributionMethod.Balanced);
		this.EncounterPlayScreen3D.BindEncounterGroup(this.PlayerEncounterGroup, this.EnemyEncounterGroup, true, this.TutorialKeyPrefix);
		this.Dirty = true;
		Gui.PlaySound(904478815u);

		IEventService eventService = Services.GetService<IEventService>();
		if (eventService != null)
		{
			eventService.Notify(new EventTutorial_AdvancedBattleSetupElementSelected(Gui.PlayerEmpire, EventTutorial_AdvancedBattleSetupElementSelected.ElementName.Sorting));
		}
	}

	private void OnResetSortingCb(GameObject obj = null)
	{
		// Reorganizes every flotilla instead of applying a distribution method, then rebinds and
		// redraws like the sorting callbacks.
		this.PlayerEncounterGroup.Setup.ReorganizeAllFlotillas(true);
		this.EncounterPlayScreen3D.BindEncounterGroup(this.PlayerEncounterGroup, this.EnemyEncounterGroup, true, this.TutorialKeyPrefix);
		this.Dirty = true;
		Gui.PlaySound(990316616u);

		IEventService eventService = Services.GetService<IEventService>();
		if (eventService != null)
		{
			eventService.Notify(new EventTutorial_AdvancedBattleSetupElementSelected(Gui.PlayerEmpire, EventTutorial_AdvancedBattleSetupElementSelected.ElementName.Sorting));
		}
	}

	/// <summary>
	/// An automatic battle start closes the window the same way the Exit input does.
	/// </summary>
	private void EncounterContender_BattleAutoStart(object sender, EncounterBattleAutoStartEventArgs e)
	{
		this.HandleInput(InputAction.Exit);
	}

	/// <summary>
	/// Raised by the bound notification, because the setter subscribes this handler.
	/// </summary>
	private void NotificationBattleSetup_BattleStarted()
	{
		this.HandleInput(InputAction.Exit);
	}

	/// <summary>
	/// Every enemy card shares a single preview card, which is rebound to the hovered card's slot,
	/// empires, index and flotilla setups. Resetting the container before starting its modifiers
	/// makes the preview animation play again on each hover.
	/// </summary>
	private void OnMouseEnterEnemyPlayCb(GameObject obj = null)
	{
		var battlePlayCard = obj.GetComponent<BattlePlayCard>();
		if (battlePlayCard != null)
		{
			this.EnemyBattlePlayCard.Bind(this, battlePlayCard.GuiBattlePlaySlot, battlePlayCard.Empire, false, false, battlePlayCard.Index, null, battlePlayCard.OpposingEmpire, battlePlayCard.FlotillaSetups);
			this.EnemyBattlePlayCard.Toggle.Visible = true;
			this.EnemyBattlePlayCard.Toggle.State = false;

			this.EnemyBattlePlayCardContainer.ResetAllModifiers(true, false, true);
			this.EnemyBattlePlayCardContainer.StartAllModifiers(true, false);
		}
	}
	
	/// <summary>
	/// Unbinds the preview only if it is bound and starts the container's modifiers with false, the
	/// opposite of the true call on hover.
	/// </summary>
	private void OnMouseLeaveEnemyPlayCb(GameObject obj = null)
	{
		if (this.EnemyBattlePlayCard != null && this.EnemyBattlePlayCard.IsBound)
		{
			this.EnemyBattlePlayCard.Unbind();
			this.EnemyBattlePlayCardContainer.StartAllModifiers(false, false);
		}
	}

	/// <summary>
	/// The first branch keeps one panel always visible by forcing the selected toggle back on. A
	/// toggle from the array swaps the hidden and shown panels and updates the shared index. Any
	/// other object only plays the sound.
	/// </summary>
	private void OnChangeDisplayedStatsCb(GameObject obj)
	{
		AgeControlToggle statsToggle = obj.GetComponent<AgeControlToggle>();

		// Prevent player to cancel the choice he has made (keep always one stat panel displayed)
		if (this.StatsToggles[this.selectedStatsPanelIndex] == statsToggle)
		{
			statsToggle.State = true;
			return;
		}
		// Do we have the action from the selected stats toggle, and we want to change the displayed stat panel?
		else if (statsToggle != null && this.StatsToggles.Contains(statsToggle))
		{
			this.StatsToggles[this.selectedStatsPanelIndex].State = false;
			this.StatsPanels[this.selectedStatsPanelIndex].Visible = false;
			this.selectedStatsPanelIndex = Array.IndexOf(this.StatsToggles, statsToggle);
			this.StatsToggles[this.selectedStatsPanelIndex].State = true;
			this.StatsPanels[this.selectedStatsPanelIndex].Visible = true;
			
			IEventService eventService = Services.GetService<IEventService>();
			if (eventService != null)
			{
				eventService.Notify(new EventTutorial_AdvancedBattleSetupElementSelected(Gui.PlayerEmpire, EventTutorial_AdvancedBattleSetupElementSelected.ElementName.Stats));
			}
		}

		Gui.PlaySound(2801122287u);
	}

	/// <summary>
	/// For a newly shown encounter, waits 1.8 seconds before refreshing the 3D screen; when the
	/// same encounter is reopened, it waits a single frame.
	/// </summary>
	private IEnumerator DelayedRefresh()
	{
		if (lastEncounterGUID != this.Encounter.GUID)
		{
			yield return new WaitForSeconds(1.8f);
		}
		else
		{
			yield return null;
		}

		this.EncounterPlayScreen3D.Refresh();
	}

	#endregion

	#endregion

}
