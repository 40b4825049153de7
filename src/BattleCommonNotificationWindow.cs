using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// The base of the battle notification windows: a side's information panel each, the gauge of
/// their powers, the arena, the battle's title and the prefab of a plan card, for the encounter and
/// the groups that the window shows.
/// </summary>
public abstract class BattleCommonNotificationWindow : NotificationWindow {
	public BattleGroupInfoPanel LeftBattleGroupInfoPanel;

	public BattleGroupInfoPanel RightBattleGroupInfoPanel;

	public BattlePowerGauge BattlePowerGauge;

	public AgePrimitiveLabel ArenaNameLabel;

	public AgeTooltip ArenaGroupTooltip;

	public AgePrimitiveLabel BattleTitle;

	public Transform BattlePlayCardPrefab;

	protected abstract Encounter Encounter { get; }

	protected abstract EncounterGroup PlayerEncounterGroup { get; }

	protected abstract EncounterGroup EnemyEncounterGroup { get; }
}
