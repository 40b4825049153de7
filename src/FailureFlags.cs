/*
 * Holds the names of failure reasons as shared StaticString instances, made once when the class is
 * first used. Code can tag a failure and compare it by name without building the string again.
 * Each value has the same text as its field's name.
 */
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
	public static readonly StaticString Discard = "Discard";
	public static readonly StaticString SuperColonizationNotFreeYet = "SuperColonizationNotFreeYet";
	public static readonly StaticString StarSystemAlreadyColonized = "StarSystemAlreadyColonized";
	public static readonly StaticString NoHomeSystemForAction = "NoHomeSystemForAction";
	public static readonly StaticString NoMinorFactionQuestAvailable = "NoMinorFactionQuestAvailable";
	public static readonly StaticString CannotAffordEmpirePoints = "CannotAffordEmpirePoints";
	/// <summary>
	/// These two are limits in time: an action already used this turn, and a call made outside the
	/// main turn state.
	/// </summary>
	public static readonly StaticString OnlyOncePerTurn = "OnlyOncePerTurn";
	public static readonly StaticString NotInStateTurnMain = "NotInStateTurnMain";
	/// <summary>
	/// These two are opposite cases: a privateer fleet blocked by guarding regular fleets, and a
	/// regular fleet blocked by guarding privateers.
	/// </summary>
	public static readonly StaticString FleetIsPrivateersButRegularFleetsAreGuarding = "FleetIsPrivateersButRegularFleetsAreGuarding";
	public static readonly StaticString FleetIsNotPrivateersButPrivateersAreGuarding = "FleetIsNotPrivateersButPrivateersAreGuarding";
	public static readonly StaticString RequestEmpireNotInAnAlliance = "RequestEmpireNotInAnAlliance";
	public static readonly StaticString MissingMilitaryTech = "MissingMilitaryTech";
	/// <summary>
	/// These two concern the fleet chosen for an action: none is selected, or the player does not
	/// own it.
	/// </summary>
	public static readonly StaticString NoFleetSelected = "NoFleetSelected";
	public static readonly StaticString FleetNotOwned = "FleetNotOwned";
}
