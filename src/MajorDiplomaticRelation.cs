using System.Collections.Generic;

/// <summary>
/// The relation of an empire toward another, or its own entry toward itself, with what the
/// contextual diplomacy keeps of it: the changes (ContextualDiplomacyFlag bits) since its terms were
/// last looked at, and the terms that the empire may propose the other, each in its context.
/// </summary>
public class MajorDiplomaticRelation : DiplomaticRelation {
	public MajorDiplomaticRelation(Empire ownerEmpire, Empire otherEmpire, DiplomaticRelationState state) : base(ownerEmpire, otherEmpire, state) {
		this.AvailableContextualTerms = new List<ContextualTermWithContext>();
	}

	public int DirtyFlag { get; set; }

	public List<ContextualTermWithContext> AvailableContextualTerms { get; private set; }

	/// <summary>A term that may be proposed in a context, with its dynamic effects.</summary>
	public class ContextualTermWithContext {
		public ContextualTermWithContext(ContextualDiplomaticTermDefinition term, GameEntityGUID termContextGuid, List<ContextualDiplomaticTermDynamicEffectContext> dynamicEffectContexts) {
			this.Term = term;
			this.TermContextGuid = termContextGuid;
			this.DynamicEffectContexts = dynamicEffectContexts;
		}

		public ContextualDiplomaticTermDefinition Term { get; private set; }

		public GameEntityGUID TermContextGuid { get; private set; }

		public List<ContextualDiplomaticTermDynamicEffectContext> DynamicEffectContexts { get; private set; }
	}
}
