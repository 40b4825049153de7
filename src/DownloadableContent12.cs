/*
 * Declares content package 12, an add-on with no restrictions or Ignite override, built the same
 * way as package 11.
 */
using System;
using Amplitude;

public class DownloadableContent12 : DownloadableContent
{
	internal const uint SteamAppId = 392110U;

	internal static readonly StaticString ReadOnlyName = new StaticString("Update7");

	public override string Description
	{
		get
		{
			return "Make War Not Love";
		}
	}

	/// <summary>
	/// Carries the same app id value as package 11.
	/// </summary>
	public DownloadableContent12() : base(12U, DownloadableContent12.ReadOnlyName, 392110U, DownloadableContentType.Addon, false, DownloadableContentSharing.SharedByServer)
	{
		this.ReleaseDate = new DateTime(2018, 2, 16, 18, 0, 0);
	}
}
