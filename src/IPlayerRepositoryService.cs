/*
 * A repository of players that finds a player by empire index, gives a read-only list, and has an
 * OnChange event and a NotifyChange call.
 */
using System;
using System.Collections.Generic;

public interface IPlayerRepositoryService : IRepositoryService<Player>, IEnumerable<Player> {
	event EventHandler<PlayerRepositoryChangeEventArgs> OnChange;

	Player GetPlayerByEmpireIndex(int empireIndex);

	IList<Player> AsReadOnlyList();

	void NotifyChange(PlayerRepositoryChangeAction action, Player player);
}
