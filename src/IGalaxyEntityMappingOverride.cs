/// <summary>
/// An entity of the galaxy that may give the mapping under which the galaxy view shows it.
/// </summary>
public interface IGalaxyEntityMappingOverride {
}
