using Amplitude;

/// <summary>
/// What the GUI tells of a thing that lasts: its duration and its remaining turns, each with the
/// localization key of its text.
/// </summary>
public interface IDurationProvider {
	int DurationTurns { get; }

	int RemainingTurns { get; }

	StaticString DurationLocalizationKey { get; }

	StaticString RemainingTurnsLocalizationKey { get; }
}
