using System;

/// <summary>
/// An empire's deck of battle plans has unlocked slots, or locked them.
/// </summary>
public class EncounterPlayDeckUnlockedSlotsCountChangedEventArgs : EventArgs {
}
