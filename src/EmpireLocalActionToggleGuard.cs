/*
 * Guard variant of the empire local action toggle. Its context is the game node at the fleet's
 * position, and it blocks a fleet whose privateering status differs from the guard already in
 * place. It also lists in the tooltip any trading-route income the guarding fleet leeches.
 */
using Amplitude;
using Amplitude.Extensions;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;

public class EmpireLocalActionToggleGuard : EmpireLocalActionToggle
{
	protected override EntityActionContext BuildEntityActionContext(System.Collections.Generic.List<FailureInfo> failureInfos = null)
	{
		IPositioningService positioningService = Services.GetService<IPositioningService>();
		Gui.AssertNotNull(positioningService);

		GameNode orbitNode = positioningService.GetGameNode(Fleet.NodePosition);
		// A fleet that has no game node at its position gets a FleetNotInOrbit failure and no
		// context, so the action cannot start.
		if (orbitNode != null)
		{
			return new EntityActionContext_GameNode(orbitNode);
		}

		FailureInfo.Add(FailureFlags.FleetNotInOrbit, failureInfos);
		return null;
	}

	protected override void StartEntityAction()
	{
		base.StartEntityAction();
		Gui.PlaySound(0xf4173a38);
	}

	protected override void DoRefresh()
	{
		base.DoRefresh();

		GuardEmpireLocalAction guardEmpireLocalAction = GetEntityAction() as GuardEmpireLocalAction;
		// A running guard and the joining fleet must share the same privateering status; on a
		// mismatch the toggle is disabled and a failure names which side is the privateer.
		if (guardEmpireLocalAction != null
			&& guardEmpireLocalAction.Context_InitiatedAction != null
			&& Fleet != null
			&& guardEmpireLocalAction.Context_InitiatedAction.IsPrivateering != Fleet.IsPrivateering)
		{
			this.fleetActionItem.SetEnable(false);
			if (Fleet.IsPrivateering)
			{
				FailureInfo.Add(FailureFlags.FleetIsPrivateersButRegularFleetsAreGuarding, failureInfos);
			}
			else
			{
				FailureInfo.Add(FailureFlags.FleetIsNotPrivateersButPrivateersAreGuarding, failureInfos);
			}
			// Rebuilds the tooltip so that the failure just added is shown.
			RefreshTooltip();
		}
	}

	protected override void RefreshTooltip()
	{
		base.RefreshTooltip();

		GuardEmpireLocalAction guardEmpireLocalAction = GetEntityAction() as GuardEmpireLocalAction;
		if (guardEmpireLocalAction == null)
		{
			return;
		}
		// The income list is built only while the guard leeches a positive percentage.
		if (guardEmpireLocalAction.GetLeechPercentage() > 0f)
		{
			string incomeList = string.Empty;
			for (int i = 0; i < DepartmentOfCommerce.TradingRouteIncomeResources.Length; i++)
			{
				string currencyName = DepartmentOfCommerce.TradingRouteIncomeResources[i];
				float leechOfCurrency = Fleet.GetPropertyValue(new StaticString("TradingRouteLeech_" + currencyName));
				// Leeches of at least 1 show their value, and those between 0 and 1 show "?"; a
				// leech of 3 shows as the number 3 with the currency symbol, a leech of 0.4 shows
				// "?", and 0 is left out.
				if (leechOfCurrency >= 1f)
				{
					incomeList += " " + leechOfCurrency.ToString(0, false, false) + " " + Gui.GetSymbolString(currencyName);
				}
				else if (leechOfCurrency > 0f)
				{
					incomeList += " ? " + Gui.GetSymbolString(currencyName);
				}
			}
			if (!string.IsNullOrEmpty(incomeList))
			{
				// Appended to the tooltip text that base.RefreshTooltip produced.
				this.AgeTransform.AgeTooltip.Content += "\r\n" + Gui.Localize("%IncomeLeechedByFleetDescription", incomeList);
			}
		}
	}
}
