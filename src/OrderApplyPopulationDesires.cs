/*
 * Collects, for one empire, pairs of an affinity and a desire name in the order they are added,
 * and exposes them read-only to whatever carries out the order.
 */
using System.Collections.Generic;
using Amplitude;
using Amplitude.Unity.Game.Orders;

/// <summary>
/// The desires that an empire's populations take up, by affinity.
/// </summary>
public class OrderApplyPopulationDesires : Order {
	private readonly List<KeyValuePair<StaticString, StaticString>> desiresToApply = new List<KeyValuePair<StaticString, StaticString>>();

	public OrderApplyPopulationDesires(int empireIndex) {
		this.EmpireIndex = empireIndex;
	}

	public IList<KeyValuePair<StaticString, StaticString>> DesiresToApply {
		get { return this.desiresToApply.AsReadOnly(); }
	}

	public void AddDesireToApply(StaticString affinity, StaticString desireName) {
		// Nothing removes duplicates, so one affinity can appear in several pairs.
		this.desiresToApply.Add(new KeyValuePair<StaticString, StaticString>(affinity, desireName));
	}
}
