using System.Collections.Generic;
using System.Linq;
using Amplitude;

/// <summary>
/// The definition of a minor diplomacy action whose cost formulas read the minor empire and the
/// major one, which it gives the interpreter.
/// </summary>
public abstract class EmpireDiplomaticActionDynamicCostDefinition : EmpireDiplomaticActionDefinition {
	public KeyValuePair<StaticString, object>[] GetCostInterpreterVariables(MinorEmpire minorEmpire, MajorEmpire majorEmpire, KeyValuePair<StaticString, object>[] variables) {
		return (variables ?? new KeyValuePair<StaticString, object>[0]).Concat(new[] {
			new KeyValuePair<StaticString, object>("MinorEmpire", minorEmpire.SimulationObject),
			new KeyValuePair<StaticString, object>("Empire", majorEmpire.SimulationObject),
		}).ToArray();
	}
}
