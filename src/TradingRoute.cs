using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A trading route of an empire's company, from its headquarters to a subsidiary along a path of
/// nodes, with the income that it brings each turn. A guard of another empire on a node of the
/// path leeches a part of that income, its fleets' blockade power (at most all of it).
/// </summary>
public class TradingRoute {
	private readonly GameNode[] pathNodes;

	public TradingRoute(TradingCompanyStructure headquarters, GameNode subsidiaryGameNode, GameNode[] pathNodes, ResourceIncome rawResourceIncome) {
		this.TradingCompanyHeadquartersStructure = headquarters;
		this.TradingCompanySubsidiaryGameNode = subsidiaryGameNode;
		this.pathNodes = pathNodes;
		this.Path = pathNodes.Select(gameNode => gameNode.NodePosition).ToArray();
		this.RawResourceIncome = rawResourceIncome;
		this.Blockade = new TradingRouteBlockade(pathNodes.Length);
		this.LeechedIncomeByEmpireIndex = new Dictionary<int, ResourceIncome>();
	}

	public TradingCompanyStructure TradingCompanyHeadquartersStructure { get; private set; }

	public GameNode TradingCompanyHeadquarterGameNode {
		get { return this.TradingCompanyHeadquartersStructure.GameNode; }
	}

	public GameNode TradingCompanySubsidiaryGameNode { get; private set; }

	public NodePosition[] Path { get; private set; }

	public ResourceIncome RawResourceIncome { get; private set; }

	public TradingRouteBlockade Blockade { get; private set; }

	public Dictionary<int, ResourceIncome> LeechedIncomeByEmpireIndex { get; private set; }

	/// <summary>Each node of the path takes its guard's leech ratio; each guarding empire, its leeched income.</summary>
	public void RefreshBlockade() {
		this.LeechedIncomeByEmpireIndex.Clear();
		for (int i = 0; i < this.pathNodes.Length; i++) {
			GameNode gameNode = this.pathNodes[i];
			bool leeched = gameNode.GuardingEmpireIndex >= 0 && gameNode.GuardingEmpireIndex != this.TradingCompanyHeadquartersStructure.GetOwnerEmpire().Index;
			this.Blockade[i].EffectiveSoftBlockadeLeechRatio = leeched ? System.Math.Min(1f, gameNode.GuardingEmpireFleetBlockadePower) : 0f;
			if (leeched) {
				if (!this.LeechedIncomeByEmpireIndex.ContainsKey(gameNode.GuardingEmpireIndex)) {
					this.LeechedIncomeByEmpireIndex.Add(gameNode.GuardingEmpireIndex, new ResourceIncome());
				}
				this.LeechedIncomeByEmpireIndex[gameNode.GuardingEmpireIndex].Add(this.RawResourceIncome, this.Blockade[i].EffectiveSoftBlockadeLeechRatio);
			}
		}
	}
}
