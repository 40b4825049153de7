using System.Collections.Generic;

public interface IPlayerRepositoryService : IRepositoryService<Player>, IEnumerable<Player> {
	Player GetPlayerByEmpireIndex(int empireIndex);

	void NotifyChange(PlayerRepositoryChangeAction action, Player player);
}
