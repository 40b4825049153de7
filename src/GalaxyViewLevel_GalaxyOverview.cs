/// <summary>
/// The galaxy view's level that overlooks the whole galaxy.
/// </summary>
public class GalaxyViewLevel_GalaxyOverview {
}
