/// <summary>
/// A fleet asleep for this turn: it waits, and is not idle, until the turn ends.
/// </summary>
public class SleepForThisTurnFleetAction : FleetAction {
}
