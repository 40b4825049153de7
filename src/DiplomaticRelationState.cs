using System.Linq;
using System.Xml.Serialization;
using Amplitude;
using Amplitude.Unity.Framework;

/// <summary>
/// A state of the relation between two empires, from the diplomatic relation state datatable, with
/// the diplomatic abilities that it gives.
/// </summary>
public class DiplomaticRelationState : DatatableElement {
	[XmlElement("Ability")]
	public string[] AbilityNames { get; set; }

	public bool HasAbility(StaticString abilityName) {
		return this.AbilityNames != null && this.AbilityNames.Contains((string)abilityName);
	}

	public static class Names {
		public static class Major {
			public static readonly StaticString War = "DiplomaticRelationStateWar";
			public static readonly StaticString ColdWar = "DiplomaticRelationStateColdWar";
			public static readonly StaticString Peace = "DiplomaticRelationStatePeace";
		}
	}
}
