/// <summary>
/// A wrapper that lists the descriptors of its special effects, such as those on the battles it holds.
/// </summary>
public interface IDescriptorSpecialEffectProvider {
}
