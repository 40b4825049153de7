/// <summary>
/// Something that a droplist or a quest variable holds, and that is saved with it.
/// </summary>
public interface IDroppable : Amplitude.Serialization.ISerializable {
}
