using Amplitude.Serialization;

/// <summary>
/// The management of the game's quests: it saves and loads the values of quest variables.
/// </summary>
public interface IQuestManagementService {
	object SerializeVariable(IElementsSerializer serializer, IVersionProvider versionProvider, object source);
}
