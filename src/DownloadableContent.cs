using System;
using System.Collections.Generic;
using Amplitude;

/// <summary>
/// An entry of the downloadable content catalog: its number, name and store id, the game elements
/// it restricts, and what it registers when the content service ignites it.
/// </summary>
public abstract class DownloadableContent {
	protected DownloadableContent(uint number, StaticString name, uint steamAppId, DownloadableContentType type, bool canBeActivated, DownloadableContentSharing sharing) {
		this.Number = number;
		this.Name = name;
		this.SteamAppId = steamAppId;
		this.Type = type;
		this.CanBeActivated = canBeActivated;
		this.Sharing = sharing;
		this.Restrictions = new List<DownloadableContentRestriction>();
	}

	public uint Number { get; private set; }

	public StaticString Name { get; private set; }

	public uint SteamAppId { get; private set; }

	public DownloadableContentType Type { get; private set; }

	public bool CanBeActivated { get; private set; }

	public DownloadableContentSharing Sharing { get; private set; }

	public DateTime ReleaseDate { get; protected set; }

	public List<DownloadableContentRestriction> Restrictions { get; private set; }

	public abstract string Description { get; }

	/// <summary>
	/// Registers what the content adds to the game; an entry that adds nothing beyond its
	/// restrictions keeps this one.
	/// </summary>
	public virtual void Ignite(IDownloadableContentService downloadableContentService) {
	}
}
