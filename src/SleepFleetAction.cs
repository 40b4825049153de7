/// <summary>
/// A fleet asleep: it waits, and is not idle, until it is woken.
/// </summary>
public class SleepFleetAction : FleetAction {
}
