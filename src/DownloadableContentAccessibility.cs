using System;

/// <summary>
/// When a restricted element is accessible: once the content is shared in the session, and, for
/// the elements that the player can turn on or off, once the content is activated.
/// </summary>
[Flags]
public enum DownloadableContentAccessibility {
	Shared = 1,
	Activated = 2,
}
