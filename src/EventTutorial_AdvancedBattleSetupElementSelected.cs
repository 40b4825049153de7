/// <summary>
/// The player selected a part of the battle plan window, which the tutorial may tell of.
/// </summary>
public class EventTutorial_AdvancedBattleSetupElementSelected : GameEvent {
	public EventTutorial_AdvancedBattleSetupElementSelected(Empire empire, ElementName element) : base(empire) {
		this.Element = element;
	}

	public enum ElementName {
		BattlePlan,
		Reinforcements,
		EnemyFleets,
		Sorting,
		Stats,
	}

	public ElementName Element { get; private set; }
}
