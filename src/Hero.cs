using System.Collections.Generic;
using Amplitude;
using Amplitude.Unity.Framework;

/// <summary>
/// A hero of an empire, with the skills that it has learnt; every hero grows along the skill trees
/// of the skill tree datatable.
/// </summary>
public class Hero {
	public Hero(StaticString name, Empire empire) {
		this.Name = name;
		this.Empire = empire;
		this.Skills = new List<HeroSkill>();
	}

	public StaticString Name { get; private set; }

	public Empire Empire { get; private set; }

	public List<HeroSkill> Skills { get; private set; }

	public HeroSkillTreeDefinition[] SkillTrees {
		get { return Databases.GetDatabase<HeroSkillTreeDefinition>().GetValues(); }
	}
}
