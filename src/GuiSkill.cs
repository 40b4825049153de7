/*
 * Wraps a hero skill together with its owning hero so the GUI can show the skill's level, its
 * skill tree and its effects. The containing skill tree is looked up lazily through the hero's
 * trees and cached after the first hit. GetDescriptorSet turns the current or next level
 * definition into labelled descriptor groups, one per target kind that has descriptors.
 */
using System.Collections.Generic;
using Amplitude;

public class GuiSkill : GuiWrapper, ISkillTreeNameProvider, IDescriptorEffectSetProvider, ISkillLevelProvider {

	HeroSkillTreeDefinition privateHeroSkillTreeDefinition;

	public GuiSkill(HeroSkill heroSkill, Hero hero) : base(heroSkill.Definition.Name) {
		this.HeroSkill = heroSkill;
		this.Hero = hero;
	}

	public HeroSkill HeroSkill { get; private set; }
	public Hero Hero { get; private set; }

	/// <summary>
	/// Resolves the tree on first access and caches it; a null result is not cached, so a skill
	/// found in no tree repeats the full search on every read.
	/// </summary>
	public HeroSkillTreeDefinition HeroSkillTreeDefinition {
		get {
			if (this.privateHeroSkillTreeDefinition == null) {
				this.privateHeroSkillTreeDefinition = FindFirstContainingSkillTree();
			}
			return this.privateHeroSkillTreeDefinition;
		}
	}
    /// <summary>
    /// Falls back to StaticString.Empty when the skill belongs to none of the hero's trees, so
    /// callers never receive a null name.
    /// </summary>
    public StaticString SkillTreeName {
		get {
			if (this.HeroSkillTreeDefinition != null) {
				return this.HeroSkillTreeDefinition.Name;
			}
			return StaticString.Empty;
		}
	}
    public override string TooltipClass {
		get { return "HeroSkill"; }
	}
    public int Level {
		get { return this.HeroSkill.Level; }
	}
	/// <summary>
	/// Fixed at false for skills: this wrapper never reports levels waiting to be applied.
	/// </summary>
	public bool HasPendingLevels {
		get {
			return false;
		}
	}

    public HeroSkillDefinition.HeroSkillLevelDefinition CurrentSkillLevelDefinition {
		get {
            if (this.HeroSkill.Definition.SkillLevels != null) {
				// Level is used directly as a zero-based index into SkillLevels, so a skill at
				// level 0 reads the first entry.
				return this.HeroSkill.Definition.SkillLevels[this.Level];
			}
			return null;
		}
	}
    public HeroSkillDefinition.HeroSkillLevelDefinition NextSkillLevelDefinition {
		get {
            // Returns null at the top level: with Level 2 and three entries, 3 < 3 fails and no
            // next definition exists.
            if (this.HeroSkill.Definition.SkillLevels != null && (this.Level + 1) < this.HeroSkill.Definition.SkillLevels.Length) {
				return this.HeroSkill.Definition.SkillLevels[this.Level + 1];
			}
			return null;
		}
	}

    /// <summary>
    /// Returns null for an unsupported set or a missing level definition, but an empty list when
    /// the level exists and has no descriptors.
    /// </summary>
    public List<DescriptorEffectSet> GetDescriptorSet(PanelFeatureEffectsSets.EffectSet demandedSet) {
        HeroSkillDefinition.HeroSkillLevelDefinition heroSkillLevelDefinition = null;
		switch (demandedSet) {
			case PanelFeatureEffectsSets.EffectSet.SkillCurrentLevel:
				heroSkillLevelDefinition = this.CurrentSkillLevelDefinition;
				break;
			case PanelFeatureEffectsSets.EffectSet.SkillNextLevel:
				heroSkillLevelDefinition = this.NextSkillLevelDefinition;
				break;
			default:
				Gui.LogWarning("GuiSkill '{0}' could not provide descriptor set '{1}'.", new object[] { this.Name, demandedSet });
				return null;
		}
        if (heroSkillLevelDefinition == null) {
			return null;
		}
		List<DescriptorEffectSet> descriptorEffectSets = new List<DescriptorEffectSet>();
		// Groups are appended in a fixed order (hero, senate, ship, system), and null or empty
		// descriptor arrays are skipped so no empty group is shown.
		if (heroSkillLevelDefinition.HeroDescriptors != null && heroSkillLevelDefinition.HeroDescriptors.Length > 0) {
			descriptorEffectSets.Add(new DescriptorEffectSet("%OnHero", "ClassHero", heroSkillLevelDefinition.HeroDescriptors));
		}
		if (heroSkillLevelDefinition.SenateDescriptors != null && heroSkillLevelDefinition.SenateDescriptors.Length > 0) {
            descriptorEffectSets.Add(new DescriptorEffectSet("%OnSenate", "ClassCharacterSenator", heroSkillLevelDefinition.SenateDescriptors));
		}
		if (heroSkillLevelDefinition.ShipDescriptors != null && heroSkillLevelDefinition.ShipDescriptors.Length > 0) {
			descriptorEffectSets.Add(new DescriptorEffectSet("%OnShip", "ClassShip", heroSkillLevelDefinition.ShipDescriptors));
		}
		if (heroSkillLevelDefinition.SystemDescriptors != null && heroSkillLevelDefinition.SystemDescriptors.Length > 0) {
			descriptorEffectSets.Add(new DescriptorEffectSet("%OnSystem", "ClassColonizedStarSystem", heroSkillLevelDefinition.SystemDescriptors));
		}
		return descriptorEffectSets;
	}

	/// <summary>
	/// Scans trees, then stages, then skills in array order and returns the first tree holding a
	/// skill with the same definition name; null stages or skill arrays are skipped.
	/// </summary>
	private HeroSkillTreeDefinition FindFirstContainingSkillTree() {
		if (this.Hero.SkillTrees != null) {
			for (int i = 0; i < this.Hero.SkillTrees.Length; i++) {
                if (this.Hero.SkillTrees[i].Stages != null) {
					for (int j = 0; j < this.Hero.SkillTrees[i].Stages.Length; j++) {
                        if (this.Hero.SkillTrees[i].Stages[j].Skills != null) {
							for (int k = 0; k < this.Hero.SkillTrees[i].Stages[j].Skills.Length; k++) {
                                // Compares by name after resolving each entry through
                                // GetSkillDefinitionForHero, so the match depends on the
                                // definition the hero actually gets.
                                if (this.Hero.SkillTrees[i].Stages[j].Skills[k].GetSkillDefinitionForHero(this.Hero).Name == this.HeroSkill.Definition.Name) {
									return this.Hero.SkillTrees[i];
								}
							}
						}
					}
				}
			}
		}
		return null;
	}
}
