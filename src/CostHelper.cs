using System.Collections.Generic;

/// <summary>
/// The helpers of costs.
/// </summary>
public static class CostHelper {
	/// <summary>Adds the costs at the end of the list, each in its own place.</summary>
	public static void AddCosts(ICost[] costs, ref List<ICost> list) {
		list.AddRange(costs);
	}
}
