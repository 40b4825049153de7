using Amplitude;

/// <summary>
/// A game element that only a downloadable content gives: the key of the element and, for a
/// mapping, the key of the element it stands in for.
/// </summary>
public class DownloadableContentRestriction {
	public DownloadableContentRestriction(DownloadableContentRestrictionCategory category, StaticString key, DownloadableContentAccessibility accessibility, bool isExclusive) : this(category, key, null, accessibility, isExclusive) {
	}

	public DownloadableContentRestriction(DownloadableContentRestrictionCategory category, StaticString key, StaticString replacedKey, DownloadableContentAccessibility accessibility, bool isExclusive) {
		this.Category = category;
		this.Key = key;
		this.ReplacedKey = replacedKey;
		this.Accessibility = accessibility;
		this.IsExclusive = isExclusive;
	}

	public DownloadableContentRestrictionCategory Category { get; private set; }

	public StaticString Key { get; private set; }

	public StaticString ReplacedKey { get; private set; }

	public DownloadableContentAccessibility Accessibility { get; private set; }

	public bool IsExclusive { get; private set; }
}
