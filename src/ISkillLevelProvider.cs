/// <summary>
/// A wrapper that tells a skill's level.
/// </summary>
public interface ISkillLevelProvider {
}
