using System.Linq;
using Amplitude.Unity.Framework;

/// <summary>
/// The definition of the action by which an empire asks a minor faction for a quest.
/// </summary>
public class AskForMinorQuestEmpireActionDefinition : EmpireDiplomaticActionDefinition {
	/// <summary>The empire's quest from the minor faction that is under way, if any.</summary>
	public Quest GetQuestInProgress(Empire empire, MinorEmpire minorEmpire) {
		return Services.GetService<IQuestRepositoryService>().FirstOrDefault(quest => quest.EmpireIndex == empire.Index && quest.QuestState == QuestState.InProgress && quest.Variables.Any(variable => variable.Name == QuestManager.MinorEmpireVarName && variable.Object == minorEmpire));
	}
}
