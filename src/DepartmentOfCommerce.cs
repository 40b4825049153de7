using System.Collections.Generic;
using System.Linq;
using Amplitude;

/// <summary>
/// The department that holds an empire's trading routes. The routes through a node follow the
/// guard held there; as the turn ends, each route pays its owner its income, but for what the
/// guards on its path leech, which goes to their empires.
/// </summary>
public class DepartmentOfCommerce : Agency, IGameStateUpdatable<GameServerState_Turn_Finished> {
	/// <summary>The resources that trading routes bring.</summary>
	public static readonly StaticString[] TradingRouteIncomeResources = new StaticString[] { "Money", "Science" };

	private readonly List<TradingRoute> tradingRoutes = new List<TradingRoute>();

	public DepartmentOfCommerce(Empire empire) : base(empire) {
	}

	public void AddTradingRoute(TradingRoute tradingRoute) {
		this.tradingRoutes.Add(tradingRoute);
	}

	/// <summary>The routes whose path goes through the node: the empire's own only, or every empire's.</summary>
	public IEnumerable<TradingRoute> GetAllTradingRoutesPassingThroughNode(NodePosition nodePosition, bool ownedOnly) {
		IEnumerable<Empire> empires = ownedOnly ? new Empire[] { this.Empire } : Game.GetGame().Empires;
		return empires.Select(empire => empire.GetAgency<DepartmentOfCommerce>()).Where(department => department != null)
			.SelectMany(department => department.tradingRoutes).Where(tradingRoute => tradingRoute.Path.Contains(nodePosition)).ToArray();
	}

	/// <summary>The guard on the node changed: the routes through it take their new blockade, and the node tells of it.</summary>
	public void NotifyNodeGuardStatusUpdated(GameNode gameNode, Empire empire) {
		foreach (TradingRoute tradingRoute in this.GetAllTradingRoutesPassingThroughNode(gameNode.NodePosition, false)) {
			tradingRoute.RefreshBlockade();
		}
		gameNode.NotifyTradingRoutesIncomeRefreshed();
	}

	public void UpdateGameState(GameServerState_Turn_Finished gameState) {
		Empire[] empires = Game.GetGame().Empires;
		foreach (TradingRoute tradingRoute in this.tradingRoutes) {
			ResourceIncome ownerIncome = new ResourceIncome();
			ownerIncome.Add(tradingRoute.RawResourceIncome);
			foreach (KeyValuePair<int, ResourceIncome> leechedIncome in tradingRoute.LeechedIncomeByEmpireIndex) {
				ownerIncome.Add(leechedIncome.Value, -1f);
				DepartmentOfCommerce.Pay(empires[leechedIncome.Key], leechedIncome.Value);
			}
			DepartmentOfCommerce.Pay(this.Empire, ownerIncome);
		}
	}

	private static void Pay(Empire empire, ResourceIncome income) {
		DepartmentOfTheTreasury departmentOfTheTreasury = empire.GetAgency<DepartmentOfTheTreasury>();
		foreach (ResourceIncomeItem item in income.Items) {
			departmentOfTheTreasury.TryTransferResources(empire.SimulationObject, item.ResourceDefinitionName, item.Amount);
		}
		empire.Refresh(false);
	}
}
