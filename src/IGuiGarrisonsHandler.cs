using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// A GUI element whose panels show the ships of the garrisons that it selects, and handle them.
/// </summary>
public interface IGuiGarrisonsHandler {
	event CollectionChangeEventHandler SelectedGarrisonsCollectionChanged;

	List<Garrison> SelectedGarrisons { get; }

	void ScrapShips(List<Ship> ships);
}
