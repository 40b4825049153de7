using System.Xml.Serialization;

/// <summary>
/// The definition of the fleet action that starts an empire's action on the fleet's node; it names
/// that action's definition, and decides which fleets take part in it.
/// </summary>
public class InitiateEmpireActionFleetActionDefinition : EntityActionDefinition {
	[XmlAttribute]
	public string EmpireLocalActionReference { get; set; }

	/// <summary>A fleet takes part unless an enemy guard has intercepted it.</summary>
	public bool CheckContender(Fleet fleet) {
		return !fleet.HasBeenIntercepted;
	}
}
