using Amplitude;

/// <summary>
/// A downloadable content of the catalog is new to the player of an empire.
/// </summary>
public class EventNewDownloadableContent : GameEvent {
	public EventNewDownloadableContent(Empire empire, StaticString downloadableContentName) : base(empire) {
		this.DownloadableContentName = downloadableContentName;
	}

	public StaticString DownloadableContentName { get; private set; }
}
