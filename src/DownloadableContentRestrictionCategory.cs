/// <summary>
/// The kind of game element that a downloadable content restricts.
/// </summary>
public enum DownloadableContentRestrictionCategory {
	Anomaly,
	Faction,
	FactionAffinity,
	FactionAffinityMapping,
	FactionTrait,
	Hero,
	HullGuiElement,
	Mapping,
	Population,
	Setting,
	ShipCustomSkin,
}
