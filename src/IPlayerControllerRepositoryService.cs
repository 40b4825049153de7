using System;
using System.Collections.Generic;

public interface IPlayerControllerRepositoryService : IRepositoryService<PlayerController>, IEnumerable<PlayerController> {
	event EventHandler<ActivePlayerControllerChangeEventArgs> ActivePlayerControllerChange;

	PlayerController ActivePlayerController { get; }
}
