using System.Linq;
using System.Xml.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// A skill tree of the skill tree datatable: its stages, each with its skills. A hero's level in
/// the tree counts the levels that it has of the tree's skills; the tree's maximum counts all
/// their levels.
/// </summary>
public class HeroSkillTreeDefinition : DatatableElement {
	[XmlElement("Stage")]
	public Stage[] Stages { get; set; }

	public int GetHeroLevelInTree(Hero hero) {
		return hero.Skills.Where(skill => this.GetSkillDefinitions(hero).Contains(skill.Definition)).Sum(skill => skill.Level + 1);
	}

	public int GetMaximumLevel() {
		return this.GetSkillDefinitions(null).Sum(skill => skill.SkillLevels.Length);
	}

	private HeroSkillDefinition[] GetSkillDefinitions(Hero hero) {
		return this.Stages.SelectMany(stage => stage.Skills).Select(skill => skill.GetSkillDefinitionForHero(hero)).ToArray();
	}

	public class Stage {
		[XmlElement("Skill")]
		public SkillReference[] Skills { get; set; }
	}

	/// <summary>A skill of a stage, by its name in the hero skill datatable.</summary>
	public class SkillReference {
		[XmlAttribute]
		public string Name { get; set; }

		/// <summary>The skill's definition, the same for every hero here.</summary>
		public HeroSkillDefinition GetSkillDefinitionForHero(Hero hero) {
			return Databases.GetDatabase<HeroSkillDefinition>().GetValue(this.Name);
		}
	}
}
