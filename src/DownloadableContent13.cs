/*
 * Declares a personal content package whose constructor lists twenty-four restrictions: four minor
 * factions with five entries each, then one hero per faction. Every entry carries Shared
 * accessibility only, with no Activated flag, and none uses the paired-name form. There is no
 * Ignite override, so ignition is left to the base class.
 */
using System;
using Amplitude;

public class DownloadableContent13 : DownloadableContent
{
	/// <summary>
	/// Same value as the literal passed to the base constructor; the two must be kept equal.
	/// </summary>
	internal const uint SteamAppId = 813410U;

	/// <summary>
	/// Internal name passed to the base; it is built once and shared by all instances.
	/// </summary>
	internal static readonly StaticString ReadOnlyName = new StaticString("MinorDLCQuests");

	public override string Description
	{
		get
		{
			return "Minor DLC Quests";
		}
	}

	/// <summary>
	/// The base constructor runs first with package number 13, this name, the app id, the Personal
	/// type, a true flag and SharedByServer; the body then appends restrictions in order.
	/// </summary>
	public DownloadableContent13() : base(13U, DownloadableContent13.ReadOnlyName, 813410U, DownloadableContentType.Personal, true, DownloadableContentSharing.SharedByServer)
	{
		this.ReleaseDate = new DateTime(2018, 3, 12, 18, 0, 0);
		// Each faction gets the same five-entry block in a fixed category order: Faction,
		// FactionAffinity, FactionAffinityMapping, FactionTrait, Population. Names are formed from
		// the faction suffix, so Sowers yields MinorFactionSowers, AffinityGameplaySowers,
		// AffinityMappingSowers, FactionTraitMinorSowers and AffinitySowers; adding a faction in
		// this pattern means adding all five lines.
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Faction, "MinorFactionSowers", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionAffinity, "AffinityGameplaySowers", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionAffinityMapping, "AffinityMappingSowers", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionTrait, "FactionTraitMinorSowers", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Population, "AffinitySowers", DownloadableContentAccessibility.Shared, false));
		// Second block, KalTikMas, with the same five categories in the same order.
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Faction, "MinorFactionKalTikMas", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionAffinity, "AffinityGameplayKalTikMas", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionAffinityMapping, "AffinityMappingKalTikMas", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionTrait, "FactionTraitMinorKalTikMas", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Population, "AffinityKalTikMas", DownloadableContentAccessibility.Shared, false));
		// Third block, Sefaloros, same layout.
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Faction, "MinorFactionSefaloros", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionAffinity, "AffinityGameplaySefaloros", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionAffinityMapping, "AffinityMappingSefaloros", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionTrait, "FactionTraitMinorSefaloros", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Population, "AffinitySefaloros", DownloadableContentAccessibility.Shared, false));
		// Fourth block, Galvrans; after it the list holds 20 faction entries.
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Faction, "MinorFactionGalvrans", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionAffinity, "AffinityGameplayGalvrans", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionAffinityMapping, "AffinityMappingGalvrans", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionTrait, "FactionTraitMinorGalvrans", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Population, "AffinityGalvrans", DownloadableContentAccessibility.Shared, false));
		// Heroes follow the faction blocks in the same faction order, one each, named Hero plus
		// the suffix plus 01; with them the list reaches 24 restrictions.
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Hero, "HeroSowers01", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Hero, "HeroKalTikMas01", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Hero, "HeroSefaloros01", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Hero, "HeroGalvrans01", DownloadableContentAccessibility.Shared, false));
	}
}
