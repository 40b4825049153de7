/// <summary>
/// A wrapper that gives the sets of descriptors whose effects a panel shows, by set.
/// </summary>
public interface IDescriptorEffectSetProvider {
}
