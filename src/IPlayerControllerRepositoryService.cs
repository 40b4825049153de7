/*
 * A repository of player controllers that also gives the active one.
 */
using System.Collections.Generic;

public interface IPlayerControllerRepositoryService : IRepositoryService<PlayerController>, IEnumerable<PlayerController> {
	PlayerController ActivePlayerController { get; }
}
