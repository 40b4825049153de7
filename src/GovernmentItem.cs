using System.Collections.Generic;
using System.Linq;

/// <summary>
/// What the GUI tells of a government: the election actions that it allows.
/// </summary>
public static class GovernmentItem {
	public static List<ElectionActionDefinition> FilterElectionActionsOfGovernment(GovernmentDefinition governmentDefinition, ElectionActionDefinition[] electionActionDefinitions) {
		return (electionActionDefinitions ?? new ElectionActionDefinition[0]).Where(definition => definition.Governments != null && definition.Governments.Contains((string)governmentDefinition.Name)).ToList();
	}
}
