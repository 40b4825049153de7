/*
 * Finds constructibles by name, lists them all, and raises ConstructibleRepositoryChange when they
 * change.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Amplitude;

public interface IConstructibleRepositoryService {
	event CollectionChangeEventHandler ConstructibleRepositoryChange;

	bool TryGetValue(StaticString name, out IConstructible constructible);

	IEnumerable<IConstructible> GetValues();
}
