using System;
using System.Collections.Generic;
using Amplitude.Interop.Steamworks;

public interface IPlayerRepositoryService : IRepositoryService<Player>, IEnumerable<Player> {
	event EventHandler<PlayerRepositoryChangeEventArgs> OnChange;

	Player GetPlayerByEmpireIndex(int empireIndex);

	Player GetPlayerBySteamID(SteamID steamIDUser);

	void NotifyChange(PlayerRepositoryChangeAction action, Player player);
}
