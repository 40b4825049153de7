/*
 * Lists the alliances, counts them, reports changes to them and finds an empire's alliance.
 */
using System.Collections.Generic;
using System.ComponentModel;

public interface IAllianceRepositoryService : IEnumerable<Alliance> {
	event CollectionChangeEventHandler OnAllianceCollectionChange;

	int AllianceCount { get; }

	Alliance FindAllianceOf(Empire empire);
}
