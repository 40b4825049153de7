/// <summary>
/// Something whose quest state the game's debug tools can show; none of them is in this code.
/// </summary>
public interface IQuestDebugInfoProvider {
}
