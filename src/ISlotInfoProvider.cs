/// <summary>
/// A wrapper that tells of a ship's slot: its size, restrictions, multiplier and cost.
/// </summary>
public interface ISlotInfoProvider {
}
