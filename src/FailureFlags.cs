using Amplitude;

/// <summary>
/// The reasons why an entity action, or what the cursor would do, cannot be done, or a battle has
/// no advanced report.
/// </summary>
public static class FailureFlags {
	public static readonly StaticString FleetNotInOrbit = "FleetNotInOrbit";
	public static readonly StaticString EntityActionAlreadyInProgress = "EntityActionAlreadyInProgress";
	public static readonly StaticString NotEnoughResources = "NotEnoughResources";
	public static readonly StaticString NoChargedDestructionWeapon = "NoChargedDestructionWeapon";
	public static readonly StaticString TimeBubbleCannotBePlacedBecauseContextualDiplomacy = "TimeBubbleCannotBePlacedBecauseContextualDiplomacy";
	public static readonly StaticString ContenderHasRetreated = "ContenderHasRetreated";
	public static readonly StaticString MissingMilitaryTech = "MissingMilitaryTech";
	public static readonly StaticString NoFleetSelected = "NoFleetSelected";
	public static readonly StaticString FleetNotOwned = "FleetNotOwned";
}
