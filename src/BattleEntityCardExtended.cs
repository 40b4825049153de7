using System.Collections.Generic;
using Amplitude;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// A battle card with its holder's title and gauges: the health lost lately, from the health left to
/// what it was, which comes down to it; the damage that the holder received (defense) and dealt
/// (attack), each its hull's part, then its plating's, then its shield's, one after the other. The
/// whole of the holder's maximum health spans 180 degrees; an angle moves toward its value at a
/// speed, unless set at once.
/// </summary>
public abstract class BattleEntityCardExtended : BattleEntityCard {
	protected const string CurrentHealthAngle = "CurrentHealth";
	protected const string LosingHealthAngle = "LosingHealth";
	protected const string DefenseDamageAngle = "DefenseDamage";
	protected const string DefensePlatingAngle = "DefensePlating";
	protected const string DefenseShieldAngle = "DefenseShield";
	protected const string AttackDamageAngle = "AttackDamage";
	protected const string AttackPlatingAngle = "AttackPlating";
	protected const string AttackShieldAngle = "AttackShield";

	public AgePrimitiveSector LosingHealthGauge;
	public AgePrimitiveSector DefenseDamageGauge;
	public AgePrimitiveSector DefensePlatingGauge;
	public AgePrimitiveSector DefenseShieldGauge;
	public AgePrimitiveSector AttackDamageGauge;
	public AgePrimitiveSector AttackPlatingGauge;
	public AgePrimitiveSector AttackShieldGauge;

	/// <summary>How fast the angles move, in degrees a second.</summary>
	public float AngleSpeed = 90f;

	protected readonly Dictionary<string, AngleAnimation> angleAnimationByName = new Dictionary<string, AngleAnimation>();
	protected float currentHealth;
	protected float maximumHealth;

	protected abstract void RefreshTitle();

	protected override void Refresh() {
		if (this.GuiBattleCardHolder == null) {
			return;
		}
		this.RefreshTitle();
		this.RefreshHealthGauges();
		this.RefreshDefenseGauges();
		this.RefreshAttackGauges();
	}

	/// <summary>While angles move, the gauges follow them.</summary>
	protected virtual void Update() {
		bool moving = false;
		foreach (AngleAnimation animation in this.angleAnimationByName.Values) {
			float step = this.AngleSpeed * Time.deltaTime;
			moving |= animation.CurrentAngle != animation.TargetAngle;
			animation.CurrentAngle += Mathf.Clamp(animation.TargetAngle - animation.CurrentAngle, -step, step);
		}
		if (moving && this.GuiBattleCardHolder != null) {
			this.RefreshHealthGauges();
			this.RefreshDefenseGauges();
			this.RefreshAttackGauges();
		}
	}

	/// <summary>The health drops at once; the part lost comes down after it.</summary>
	protected virtual void RefreshHealthGauges(bool instant = false) {
		this.currentHealth = this.GuiBattleCardHolder.Health;
		this.maximumHealth = this.GuiBattleCardHolder.MaximumHealth;
		this.AnimateAngle(CurrentHealthAngle, this.currentHealth, true);
		this.AnimateAngle(LosingHealthAngle, this.currentHealth, instant);
		this.LosingHealthGauge.MinAngle = this.angleAnimationByName[CurrentHealthAngle].CurrentAngle;
		this.LosingHealthGauge.MaxAngle = this.angleAnimationByName[LosingHealthAngle].CurrentAngle;
	}

	protected virtual void RefreshDefenseGauges(bool instant = false) {
		this.RefreshDamageGauges(instant, SimulationProperties.EncounterShip.DamageReceived, SimulationProperties.EncounterShip.DamageReceivedAbsorbedByHullPlating, SimulationProperties.EncounterShip.DamageReceivedAbsorbedByShield, new[] { DefenseDamageAngle, DefensePlatingAngle, DefenseShieldAngle }, new[] { this.DefenseDamageGauge, this.DefensePlatingGauge, this.DefenseShieldGauge });
	}

	protected virtual void RefreshAttackGauges(bool instant = false) {
		this.RefreshDamageGauges(instant, SimulationProperties.EncounterShip.DamageApplied, SimulationProperties.EncounterShip.DamageAppliedAbsorbedByHullPlating, SimulationProperties.EncounterShip.DamageAppliedAbsorbedByShield, new[] { AttackDamageAngle, AttackPlatingAngle, AttackShieldAngle }, new[] { this.AttackDamageGauge, this.AttackPlatingGauge, this.AttackShieldGauge });
	}

	/// <summary>The recorded damage, less what the plating and the shield absorbed, then their parts, one gauge after the other.</summary>
	private void RefreshDamageGauges(bool instant, StaticString damage, StaticString absorbedByPlating, StaticString absorbedByShield, string[] angleNames, AgePrimitiveSector[] gauges) {
		float plating = this.GetRecordedValue(absorbedByPlating);
		float shield = this.GetRecordedValue(absorbedByShield);
		float[] parts = { this.GetRecordedValue(damage) - plating - shield, plating, shield };
		float end = 0f;
		float startAngle = 0f;
		for (int index = 0; index < parts.Length; index++) {
			end += parts[index];
			this.AnimateAngle(angleNames[index], end, instant);
			gauges[index].MinAngle = startAngle;
			gauges[index].MaxAngle = startAngle = this.angleAnimationByName[angleNames[index]].CurrentAngle;
		}
	}

	/// <summary>Moves the named angle toward that of the health amount (at once if asked, or if new).</summary>
	private void AnimateAngle(string angleName, float amount, bool instant) {
		float angle = this.maximumHealth > 0f ? 180f * Mathf.Clamp(amount / this.maximumHealth, 0f, 1f) : 0f;
		AngleAnimation animation;
		if (!this.angleAnimationByName.TryGetValue(angleName, out animation)) {
			animation = this.angleAnimationByName[angleName] = new AngleAnimation { CurrentAngle = angle };
		}
		animation.TargetAngle = angle;
		if (instant) {
			animation.CurrentAngle = angle;
		}
	}

	protected class AngleAnimation {
		public float CurrentAngle;
		public float TargetAngle;
	}
}
