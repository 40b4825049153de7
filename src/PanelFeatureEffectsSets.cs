/// <summary>
/// The part of a tooltip that shows sets of effects, such as a skill's at its current level and at
/// its next.
/// </summary>
public static class PanelFeatureEffectsSets {
	public enum EffectSet {
		SkillCurrentLevel,
		SkillNextLevel,
	}
}
