using System.Xml.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// An effect that a quest puts on the game for the turns of its duration, from the quest effect
/// datatable.
/// </summary>
public abstract class QuestEffectDefinition : DatatableElement {
	[XmlAttribute]
	public int Duration { get; set; }

	public abstract void ApplyEffect(QuestEffectContext context);

	public abstract void RemoveEffect(QuestEffectContext context);
}
