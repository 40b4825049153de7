using System.ComponentModel;

/// <summary>
/// The wars between the empires, and the changes of their collection: a war is added when it is
/// declared, and removed when it ends.
/// </summary>
public interface IDiplomaticWarRepositoryService {
	event CollectionChangeEventHandler OnWarCollectionChange;

	bool TryGetWarInstanceOpposingEmpires(Empire empire, Empire otherEmpire, out WarInstance warInstance);
}
