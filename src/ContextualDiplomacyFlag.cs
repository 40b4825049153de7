using System;

/// <summary>
/// The changes between two empires that call for the contextual terms that they may propose each
/// other to be looked at again; a term's condition names those that concern it.
/// </summary>
[Flags]
public enum ContextualDiplomacyFlag {
	FleetAttacked = 1,
	FleetInfluenceChanged = 2,
	TimeBubbleChanged = 4,
	ColonizationChanged = 8,
	NodeRooted = 16,
	SystemLeeched = 32,
}
