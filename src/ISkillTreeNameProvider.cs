/// <summary>
/// A wrapper that tells which skill tree it belongs to.
/// </summary>
public interface ISkillTreeNameProvider {
}
