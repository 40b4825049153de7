/// <summary>
/// How a content reaches the other players of a session.
/// </summary>
public enum DownloadableContentSharing {
	SharedByServer,
}
