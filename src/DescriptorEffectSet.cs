/// <summary>
/// A set of descriptors, by name, whose effects a panel shows under its title, on the objects of
/// its class.
/// </summary>
public class DescriptorEffectSet {
	public DescriptorEffectSet(string title, string targetClass, string[] descriptorNames) {
		this.Title = title;
		this.TargetClass = targetClass;
		this.DescriptorNames = descriptorNames;
	}

	public string Title { get; private set; }

	public string TargetClass { get; private set; }

	public string[] DescriptorNames { get; private set; }
}
