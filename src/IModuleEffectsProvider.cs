/// <summary>
/// A wrapper that tells of the effects of a module, by category.
/// </summary>
public interface IModuleEffectsProvider {
}
