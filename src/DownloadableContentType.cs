/// <summary>
/// Personal content is bought by a player; an add-on comes with an update of the game.
/// </summary>
public enum DownloadableContentType {
	Personal,
	Addon,
}
