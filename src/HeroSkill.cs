/// <summary>
/// A skill that a hero has learnt, of its definition, at a level: the index of its level
/// definition, from 0 for the first.
/// </summary>
public class HeroSkill {
	public HeroSkill(HeroSkillDefinition definition, int level) {
		this.Definition = definition;
		this.Level = level;
	}

	public HeroSkillDefinition Definition { get; private set; }

	public int Level { get; private set; }
}
