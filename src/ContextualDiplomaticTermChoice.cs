using System.Xml.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// An answer to a contextual term: whether it is positive, the term that it answers with (none
/// ends the exchange), the population events that it sets off for the answering empire, and its
/// effects: the other empire pays the proposer the term's dynamic effects, and a timed effect goes
/// to both empires.
/// </summary>
public class ContextualDiplomaticTermChoice {
	[XmlAttribute]
	public string Name { get; set; }

	[XmlAttribute]
	public bool IsPositive { get; set; }

	[XmlAttribute]
	public string ResultingTerm { get; set; }

	[XmlAttribute]
	public bool PaysDynamicEffects { get; set; }

	[XmlElement("PopulationEvent")]
	public string[] PopulationEventDefinitions { get; set; }

	public TimedEffect Effect { get; set; }

	public ContextualDiplomaticTermDefinition ResultingTermDefinition {
		get { return this.ResultingTerm != null ? Databases.GetDatabase<ContextualDiplomaticTermDefinition>().GetValue(this.ResultingTerm) : null; }
	}

	public void ApplyEffects(ContextualDiplomaticExchange exchange) {
		if (this.PaysDynamicEffects) {
			foreach (ContextualDiplomaticTermDynamicEffectContext dynamicEffectContext in exchange.DynamicEffectContexts.Values) {
				if (exchange.SecondEmpire.GetAgency<DepartmentOfTheTreasury>().TryTransferResources(exchange.SecondEmpire.SimulationObject, dynamicEffectContext.Name, -dynamicEffectContext.Value)) {
					exchange.FirstEmpire.GetAgency<DepartmentOfTheTreasury>().TryTransferResources(exchange.FirstEmpire.SimulationObject, dynamicEffectContext.Name, dynamicEffectContext.Value);
				}
			}
			exchange.FirstEmpire.Refresh(false);
			exchange.SecondEmpire.Refresh(false);
		}
		if (this.Effect != null) {
			ActiveContextualDiplomacyEffectType invertedType = this.Effect.Type == ActiveContextualDiplomacyEffectType.DiplomaticTemporaryEffectOnSystems ? ActiveContextualDiplomacyEffectType.DiplomaticTemporaryEffectOnSystemsInverted : ActiveContextualDiplomacyEffectType.DiplomaticTemporaryEffectOnSystems;
			exchange.FirstEmpire.GetAgency<DepartmentOfForeignAffairs>().ActiveContextualDiplomacyEffects.Add(new ActiveContextualDiplomacyEffect(exchange.FirstEmpire, exchange.SecondEmpire, this.Effect.Type, this.Effect.Content, this.Effect.Duration));
			exchange.SecondEmpire.GetAgency<DepartmentOfForeignAffairs>().ActiveContextualDiplomacyEffects.Add(new ActiveContextualDiplomacyEffect(exchange.SecondEmpire, exchange.FirstEmpire, invertedType, this.Effect.Content, this.Effect.Duration));
		}
	}

	/// <summary>An effect that the two empires hold for some turns, the same seen from each side.</summary>
	public class TimedEffect {
		[XmlAttribute]
		public ActiveContextualDiplomacyEffectType Type { get; set; }

		[XmlAttribute]
		public string Content { get; set; }

		[XmlAttribute]
		public int Duration { get; set; }
	}
}
