/*
 * Declares personal content package 2, which restricts one hero with Shared accessibility and
 * keeps the base ignition.
 */
using System;
using Amplitude;

public class DownloadableContent2 : DownloadableContent
{
	internal const uint SteamAppId = 527500U;

	internal static readonly StaticString ReadOnlyName = new StaticString("EarlyAccessSubscriber");

	public override string Description
	{
		get
		{
			return "Newsletter Hero Sophons";
		}
	}

	/// <summary>
	/// Only ReadOnlyName goes to the base constructor; the Description text is separate and differs
	/// from it.
	/// </summary>
	public DownloadableContent2() : base(2U, DownloadableContent2.ReadOnlyName, 527500U, DownloadableContentType.Personal, true, DownloadableContentSharing.SharedByServer)
	{
		this.ReleaseDate = new DateTime(2016, 9, 1, 18, 0, 2);
		// Single restriction; this hero is the only item the package lists.
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Hero, "HeroSophons03", DownloadableContentAccessibility.Shared, false));
	}
}
