using System;

/// <summary>
/// The notification of a battle set up for the player's fleets: its window opens the plan window,
/// where the player chooses a plan and starts the battle, or retreats. The battle is fought as the
/// turn ends; there is no time limit.
/// </summary>
public class NotificationBattleSetup : NotificationEncounter {
	public NotificationBattleSetup(EventBattleSetup raisedEvent) : base(raisedEvent) {
	}

	/// <summary>The player started the battle, or retreated.</summary>
	public event Action BattleStarted;

	public bool IsTimeLimited {
		get { return false; }
	}

	public override Type WindowType {
		get { return typeof(BattleSetupNotificationWindow); }
	}

	/// <summary>The battle while it is set up: once fought, it has no plan to take.</summary>
	public override Encounter GetEncounter() {
		Encounter encounter = base.GetEncounter();
		return encounter != null && encounter.State == EncounterState.Setup ? encounter : null;
	}

	/// <summary>Without a time limit, the whole time is left.</summary>
	public float GetTimeLeftRatio() {
		return 1f;
	}

	public void StartBattle() {
		if (this.BattleStarted != null) {
			this.BattleStarted();
		}
	}

	/// <summary>The player's fleets retreat: the battle is fought without a blow.</summary>
	public void Retreat() {
		foreach (EncounterContender contender in this.Encounter.Groups[this.LeftEmpireGroupIndex].Contenders) {
			contender.EncounterMode = EncounterMode.Retreat;
		}
		this.StartBattle();
	}
}
