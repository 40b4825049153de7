using System;
using System.Collections.Generic;

/// <summary>
/// The game's quests, the narrative events under way for an empire, and the changes of the quest
/// effects.
/// </summary>
public interface IQuestRepositoryService : IRepositoryService<Quest>, IEnumerable<Quest> {
	event EventHandler QuestEffectsChanged;

	IEnumerable<Quest> GetCurrentEvents(int empireIndex);
}
