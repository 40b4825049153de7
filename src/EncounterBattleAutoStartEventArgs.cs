using System;

/// <summary>
/// Tells that an encounter's battle starts by itself, as the turn ends, whatever its setup windows
/// show.
/// </summary>
public class EncounterBattleAutoStartEventArgs : EventArgs {
}
