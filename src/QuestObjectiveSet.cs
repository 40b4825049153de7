using System.Linq;
using Amplitude.Unity.Framework;

/// <summary>
/// An objective set of a step that a quest has begun: its index, its title, and what its start
/// actions give.
/// </summary>
public class QuestObjectiveSet {
	public QuestObjectiveSet(int index, QuestObjectiveSetDefinition definition) {
		this.Index = index;
		this.Definition = definition;
		Droplist reward = string.IsNullOrEmpty(definition.Reward) ? null : Databases.GetDatabase<Droplist>().GetValue(definition.Reward);
		this.StartActionsPreview = reward != null ? reward.Droppables.Select(droppable => new QuestActionDescription(droppable.ResourceName, droppable.Quantity)).ToArray() : new QuestActionDescription[0];
	}

	public int Index { get; private set; }

	public QuestObjectiveSetDefinition Definition { get; private set; }

	public QuestActionDescription[] StartActionsPreview { get; private set; }
}
