/*
 * Declares a personal content package that restricts a single minor faction through the same five
 * categories used per faction in package 13, all with Shared accessibility only, and adds no hero.
 */
using System;
using Amplitude;

public class DownloadableContent14 : DownloadableContent
{
	internal const uint SteamAppId = 813420U;

	internal static readonly StaticString ReadOnlyName = new StaticString("MinorDLCMusic");

	public override string Description
	{
		get
		{
			return "Minor DLC Music";
		}
	}

	/// <summary>
	/// Base arguments follow package 13's pattern except for the number 14 and the app id.
	/// </summary>
	public DownloadableContent14() : base(14U, DownloadableContent14.ReadOnlyName, 813420U, DownloadableContentType.Personal, true, DownloadableContentSharing.SharedByServer)
	{
		this.ReleaseDate = new DateTime(2018, 3, 12, 18, 0, 0);
		// Names follow the suffix rule: Harmony gives MinorFactionHarmony through AffinityHarmony,
		// in Faction-to-Population order.
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Faction, "MinorFactionHarmony", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionAffinity, "AffinityGameplayHarmony", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionAffinityMapping, "AffinityMappingHarmony", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionTrait, "FactionTraitMinorHarmony", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Population, "AffinityHarmony", DownloadableContentAccessibility.Shared, false));
	}
}
