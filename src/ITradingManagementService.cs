using System.Collections.Generic;

/// <summary>
/// The market of the game, where empires sell ships; this game has none.
/// </summary>
public interface ITradingManagementService {
	bool CanSellShips(Empire empire, List<FailureInfo> failureInfos);
}
