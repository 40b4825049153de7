using System.Collections.Generic;

public interface IAllianceRepositoryService : IEnumerable<Alliance> {
	int AllianceCount { get; }
}
