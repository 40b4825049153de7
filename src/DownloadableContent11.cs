/*
 * Declares content package 11, an add-on with no restrictions and no Ignite override, so the base
 * behaviour applies unchanged.
 */
using System;
using Amplitude;

public class DownloadableContent11 : DownloadableContent
{
	internal const uint SteamAppId = 392110U;

	internal static readonly StaticString ReadOnlyName = new StaticString("Update6");

	public override string Description
	{
		get
		{
			return "Endless Day Update";
		}
	}

	/// <summary>
	/// Passes false where the personal packages pass true.
	/// </summary>
	public DownloadableContent11() : base(11U, DownloadableContent11.ReadOnlyName, 392110U, DownloadableContentType.Addon, false, DownloadableContentSharing.SharedByServer)
	{
		this.ReleaseDate = new DateTime(2018, 1, 18, 18, 0, 0);
	}
}
