/// <summary>
/// The department of an empire's research, which tells of each technology that the empire unlocks;
/// no research is played in this game.
/// </summary>
public class DepartmentOfScience : Agency {
	public DepartmentOfScience(Empire empire) : base(empire) {
	}

	public delegate void TechnologyUnlockedEventHandler(object sender, ConstructibleElement technology);

	public event TechnologyUnlockedEventHandler TechnologyUnlocked;
}
