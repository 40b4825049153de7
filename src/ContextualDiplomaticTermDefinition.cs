using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// A term that an empire may propose another in a contextual diplomatic exchange, from the
/// contextual term datatable: the condition (read on the proposing empire as Context and the other
/// as OtherEmpire) under which it is offered, the turns before it may be proposed again, the war
/// declarations that cancel it, its dynamic effects, and the choices of the answer. A term has no
/// context entity: it is offered in the context GameEntityGUID.Zero.
/// </summary>
public class ContextualDiplomaticTermDefinition : DatatableElement {
	public static readonly StaticString OtherEmpireContextName = "OtherEmpire";

	public static readonly StaticString ConditionFailure = "ContextualDiplomaticTermConditionFailure";

	public enum WarDeclarationType {
		None,
		SenderOnly,
		ReceiverOnly,
		Both,
	}

	[XmlAttribute]
	public int Cooldown { get; set; }

	[XmlAttribute]
	public WarDeclarationType CancelOnWarDeclaration { get; set; }

	public TermCondition Condition { get; set; }

	[XmlElement("DynamicEffect")]
	public DynamicEffect[] DynamicEffects { get; set; }

	[XmlElement("Choice")]
	public ContextualDiplomaticTermChoice[] Choices { get; set; }

	public ContextualDiplomaticTermChoice GetChoice(StaticString choiceName) {
		return this.Choices.FirstOrDefault(choice => choice.Name == (string)choiceName);
	}

	/// <summary>Whether the term may be proposed in the context: it has none, and, unless only its form is checked, its condition holds.</summary>
	public bool CheckContext(Empire empire, Empire otherEmpire, bool checkFormOnly, IGameEntity context) {
		PrerequisiteContext prerequisiteContext = new PrerequisiteContext(empire.SimulationObject);
		prerequisiteContext.Register(ContextualDiplomaticTermDefinition.OtherEmpireContextName, otherEmpire.SimulationObject);
		return context == null && (checkFormOnly || this.Condition == null || this.Condition.Check(prerequisiteContext));
	}

	/// <summary>The contexts in which the term may be proposed: none but GameEntityGUID.Zero, when its condition holds.</summary>
	public void FillAvailableContexts(Empire empire, Empire otherEmpire, PrerequisiteContext prerequisiteContext, List<GameEntityGUID> contexts, List<FailureInfo> failureInfos) {
		if (this.Condition == null || this.Condition.Check(prerequisiteContext.InterpreterContext)) {
			contexts.Add(GameEntityGUID.Zero);
		} else {
			FailureInfo.Add(ContextualDiplomaticTermDefinition.ConditionFailure, failureInfos);
		}
	}

	/// <summary>Each dynamic effect's amount, read on the empire that produces it: the first, or the other.</summary>
	public void FillAvailableDynamicContexts(Empire empire, Empire otherEmpire, bool useFirstEmpireForProduction, List<ContextualDiplomaticTermDynamicEffectContext> dynamicEffectContexts) {
		InterpreterContext interpreterContext = new PrerequisiteContext((useFirstEmpireForProduction ? empire : otherEmpire).SimulationObject);
		foreach (DynamicEffect dynamicEffect in this.DynamicEffects ?? new DynamicEffect[0]) {
			object value = Interpreter.Execute(Interpreter.TokenizeToReversePolishNotation(dynamicEffect.Amount), interpreterContext);
			dynamicEffectContexts.Add(new ContextualDiplomaticTermDynamicEffectContext(dynamicEffect.Name, value is float ? (float)value : 0f));
		}
	}

	/// <summary>The condition of the term, with the changes that call for it to be checked again.</summary>
	public class TermCondition : InterpreterPrerequisite {
		[XmlAttribute]
		public ContextualDiplomacyFlag Flag { get; set; }
	}

	/// <summary>An amount of a resource (its Name), read on the producing empire as Context.</summary>
	public class DynamicEffect {
		[XmlAttribute]
		public string Name { get; set; }

		[XmlText]
		public string Amount { get; set; }
	}
}
