/*
 * Fills the detailed battle card of a ship: health numbers, the role symbol with the full ship
 * title, disabled-weapon and disabled-shield warnings, and small cursors and icons on the health,
 * defense and attack gauges that the base card animates. The gauge refresh overrides place each
 * cursor as a 2-degree sector next to the base card's current animated angles. Update then shows a
 * cursor or an icon only while its gauge spans enough angle. Refresh reads the encounter entity's
 * status descriptors to start or reset the warning animations.
 */
using Amplitude;
using Amplitude.Extensions;
using Amplitude.Unity.Gui;
using UnityEngine;

public class BattleShipCardDetailed : BattleEntityCardExtended
{
	#region Public fields
	public AgePrimitiveLabel HealthLabel;
	public AgePrimitiveLabel MaxHealthLabel;

	public AgePrimitiveSector LosingHealthCursorMin;
	public AgePrimitiveSector LosingHealthCursorMax;

	public AgeTransform CurrentShieldGaugeGroup;

	public AgePrimitiveSector DefenseDamageCursor;
	public AgePrimitiveSector DefensePlatingCursor;
	public AgePrimitiveSector DefenseShieldCursor;
	
	public AgePrimitiveSector AttackDamageCursor;
	public AgePrimitiveSector AttackPlatingCursor;
	public AgePrimitiveSector AttackShieldCursor;

	/// <summary>
	/// Polar radius passed to SetPolarCoordinates for the four side-gauge icons.
	/// </summary>
	public float IconsRadius = 1.2f;
	public AgePrimitiveLabel DefenseDamageIconLabel;
	public AgePrimitiveLabel DefensePlatingIconLabel;
	public AgePrimitiveLabel DefenseShieldIconLabel;
	public AgePrimitiveLabel AttackDamageIconLabel;
	public AgePrimitiveLabel AttackPlatingIconLabel;
	public AgePrimitiveLabel AttackShieldIconLabel;

	public AgePrimitiveLabel ShipTitleLabel;
	#endregion

	#region Public static fields
	/// <summary>
	/// Descriptor types and the disabled descriptor names that Refresh compares them against.
	/// </summary>
	public static readonly StaticString ShieldStatusType = "ShieldStatus";
	public static readonly StaticString ShieldStatusDisabledDescriptorName = "ShieldStatusDisabled";
	public static readonly StaticString WeaponsStatusType = "WeaponsStatus";
	public static readonly StaticString WeaponsStatusDisabledDescriptorName = "WeaponsStatusDisabled";
	#endregion

	#region BattleEntityCard overrides
	public override void Load()
	{
		base.Load();

		// All six icon labels have pixel snapping turned off; four of them are repositioned by
		// polar coordinates in every Update.
		this.DefenseDamageIconLabel.AgeTransform.PixelPerfect = false;
		this.DefensePlatingIconLabel.AgeTransform.PixelPerfect = false;
		this.DefenseShieldIconLabel.AgeTransform.PixelPerfect = false;
		this.AttackDamageIconLabel.AgeTransform.PixelPerfect = false;
		this.AttackPlatingIconLabel.AgeTransform.PixelPerfect = false;
		this.AttackShieldIconLabel.AgeTransform.PixelPerfect = false;
	}

	protected override void Refresh()
	{
		base.Refresh();

		this.RefreshHealthLabel();

		if (this.GuiBattleCardHolder != null)
		{
			// Weapons count as disabled only when the entity's descriptor for WeaponsStatusType is
			// exactly WeaponsStatusDisabledDescriptorName.
			var disabledWeapons = this.GuiBattleCardHolder.EncounterEntity.GetDescriptorNameFromType(WeaponsStatusType) == WeaponsStatusDisabledDescriptorName;
			if (disabledWeapons)
			{
				// Modifiers are started only when not already running and reset only when running,
				// so repeated refreshes in the same state do not restart the animation.
				if (!this.AttackDamageIconLabel.AgeTransform.ModifiersRunning)
				{
					this.AttackDamageIconLabel.AgeTransform.StartAllModifiers(true, false);
				}
			}
			else
			{
				if (this.AttackDamageIconLabel.AgeTransform.ModifiersRunning)
				{
					this.AttackDamageIconLabel.AgeTransform.ResetAllModifiers(false, false, true);
				}
			}

			// The shield gauge group follows the same start-or-reset rule, keyed on the shield
			// status descriptor.
			var disabledShield = this.GuiBattleCardHolder.EncounterEntity.GetDescriptorNameFromType(ShieldStatusType) == ShieldStatusDisabledDescriptorName;
			if (disabledShield)
			{
				if (!this.CurrentShieldGaugeGroup.ModifiersRunning)
				{
					this.CurrentShieldGaugeGroup.StartAllModifiers(true, false);
				}
			}
			else
			{
				if (this.CurrentShieldGaugeGroup.ModifiersRunning)
				{
					this.CurrentShieldGaugeGroup.ResetAllModifiers(false, false, true);
				}
			}
		}
	}

	protected override void Update()
	{
		base.Update();

		// Health gauge.
		this.LosingHealthCursorMin.AgeTransform.Visible = Mathf.Abs(this.LosingHealthGauge.MaxAngle - this.LosingHealthGauge.MinAngle) >= 2.0f;
		this.LosingHealthCursorMax.AgeTransform.Visible = Mathf.Abs(this.LosingHealthGauge.MaxAngle - this.LosingHealthGauge.MinAngle) >= 2.0f;
		// Defense gauge.
		this.DefenseDamageCursor.AgeTransform.Visible = Mathf.Abs(this.DefenseDamageGauge.MaxAngle - this.DefenseDamageGauge.MinAngle) >= 1.0f;
		this.DefensePlatingCursor.AgeTransform.Visible = Mathf.Abs(this.DefensePlatingGauge.MaxAngle - this.DefensePlatingGauge.MinAngle) >= 1.0f;
		this.DefenseShieldCursor.AgeTransform.Visible = Mathf.Abs(this.DefenseShieldGauge.MaxAngle - this.DefenseShieldGauge.MinAngle) >= 1.0f;
		// Attack gauge.
		this.AttackDamageCursor.AgeTransform.Visible = Mathf.Abs(this.AttackDamageGauge.MaxAngle - this.AttackDamageGauge.MinAngle) >= 1.0f;
		this.AttackPlatingCursor.AgeTransform.Visible = Mathf.Abs(this.AttackPlatingGauge.MaxAngle - this.AttackPlatingGauge.MinAngle) >= 1.0f;
		this.AttackShieldCursor.AgeTransform.Visible = Mathf.Abs(this.AttackShieldGauge.MaxAngle - this.AttackShieldGauge.MinAngle) >= 1.0f;

		// Gauges icon and status icon.
		this.PlaceSideGaugeIconLabel(this.DefensePlatingIconLabel, this.DefensePlatingGauge);
		this.PlaceSideGaugeIconLabel(this.DefenseShieldIconLabel, this.DefenseShieldGauge);
		this.PlaceSideGaugeIconLabel(this.AttackPlatingIconLabel, this.AttackPlatingGauge, counterClockwise: true);
		this.PlaceSideGaugeIconLabel(this.AttackShieldIconLabel, this.AttackShieldGauge, counterClockwise: true);
	}

	protected override void RefreshTitle()
	{
		// A holder that is not a GalaxyEncounterShip is logged as an error and leaves the title
		// unchanged.
		var guiBattleCardHolderShip = this.GuiBattleCardHolder as GalaxyEncounterShip;
		if (guiBattleCardHolderShip == null)
		{
			Gui.LogError("The BattleShipCardDetailed's GuiBattleCardHolder is not a GalaxyEncounterShip.");
			return;
		}

		// A new GuiBattleShip wrapper with Alive status is built only to obtain the full title
		// text.
		GuiBattleShip guiBattleShip = new GuiBattleShip(guiBattleCardHolderShip.EncounterShip, EncounterEntityStatus.Alive, true, false);
		string fullTitle = guiBattleShip.GetFullTitle(this.ShipTitleLabel, false);
		// The text is the role symbol, a space, then the full title; the tint uses the enemy
		// colour for any empire other than the player's.
		this.ShipTitleLabel.Text = string.Format("{0} {1}", Gui.GetSymbolString(guiBattleCardHolderShip.EncounterShip.RoleName, false, false), fullTitle);
		this.ShipTitleLabel.TintColor = this.GuiBattleCardHolder.Empire != Gui.PlayerEmpire ? Gui.GetColor("ColorBattleEnemySide", false) : Gui.GetColor("ColorBattlePlayerSide", false);
	}

	protected override void RefreshHealthGauges(bool instant = false)
	{
		base.RefreshHealthGauges(instant: false);

		// The min health cursor spans 2 degrees forward from the current health angle and the max
		// cursor spans the 2 degrees ending at the losing-health angle. Example: current 120 and
		// losing 150 give sectors 120 to 122 and 148 to 150.
		this.LosingHealthCursorMin.MinAngle = this.angleAnimationByName[CurrentHealthAngle].CurrentAngle;
		this.LosingHealthCursorMin.MaxAngle = this.angleAnimationByName[CurrentHealthAngle].CurrentAngle + 2.0f;
		this.LosingHealthCursorMax.MinAngle = this.angleAnimationByName[LosingHealthAngle].CurrentAngle - 2.0f;
		this.LosingHealthCursorMax.MaxAngle = this.angleAnimationByName[LosingHealthAngle].CurrentAngle;
	}

	protected override void RefreshDefenseGauges(bool instant = false)
	{
		base.RefreshDefenseGauges(instant: false);

		// Each defense cursor is the 2-degree sector ending at its gauge's current animated angle;
		// an angle of 90 gives 88 to 90.
		this.DefenseDamageCursor.MinAngle = this.angleAnimationByName[DefenseDamageAngle].CurrentAngle - 2.0f;
		this.DefenseDamageCursor.MaxAngle = this.angleAnimationByName[DefenseDamageAngle].CurrentAngle;
		this.DefensePlatingCursor.MinAngle = this.angleAnimationByName[DefensePlatingAngle].CurrentAngle - 2.0f;
		this.DefensePlatingCursor.MaxAngle = this.angleAnimationByName[DefensePlatingAngle].CurrentAngle;
		this.DefenseShieldCursor.MinAngle = this.angleAnimationByName[DefenseShieldAngle].CurrentAngle - 2.0f;
		this.DefenseShieldCursor.MaxAngle = this.angleAnimationByName[DefenseShieldAngle].CurrentAngle;
	}

	protected override void RefreshAttackGauges(bool instant = false)
	{
		base.RefreshAttackGauges(instant: false);

		// Attack cursors follow the same rule as the defense cursors.
		this.AttackDamageCursor.MinAngle = this.angleAnimationByName[AttackDamageAngle].CurrentAngle - 2.0f;
		this.AttackDamageCursor.MaxAngle = this.angleAnimationByName[AttackDamageAngle].CurrentAngle;
		this.AttackPlatingCursor.MinAngle = this.angleAnimationByName[AttackPlatingAngle].CurrentAngle - 2.0f;
		this.AttackPlatingCursor.MaxAngle = this.angleAnimationByName[AttackPlatingAngle].CurrentAngle;
		this.AttackShieldCursor.MinAngle = this.angleAnimationByName[AttackShieldAngle].CurrentAngle - 2.0f;
		this.AttackShieldCursor.MaxAngle = this.angleAnimationByName[AttackShieldAngle].CurrentAngle;
	}
	#endregion

	private void RefreshHealthLabel()
	{
		// Both numbers come from the base card's currentHealth and maximumHealth fields.
		this.HealthLabel.Text = this.currentHealth.ToString(0, false, false);
		this.MaxHealthLabel.Text = this.maximumHealth.ToString(0, false, false);
	}

	/// <summary>
	/// The 0-angle value for these icon position is the middle point of the gauge.
	/// </summary>
	private void PlaceSideGaugeIconLabel(AgePrimitiveLabel iconLabel, AgePrimitiveSector gauge, bool counterClockwise = false)
	{
		// An icon is shown only when its gauge spans at least 1 degree and is then placed at the
		// gauge's middle angle. Example: a gauge from 30 to 90 puts the icon at 60 degrees on
		// radius IconsRadius.
		if (Mathf.Abs(gauge.MaxAngle - gauge.MinAngle) >= 1.0f)
		{
			iconLabel.AgeTransform.Visible = true;
			iconLabel.AgeTransform.SetPolarCoordinates((gauge.MinAngle + gauge.MaxAngle) * 0.5f, this.IconsRadius, counterClockwise);
		}
		else
		{
			iconLabel.AgeTransform.Visible = false;
		}
	}
}
