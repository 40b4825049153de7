/*
 * Declares the contextual diplomacy's operations. Turn hooks for the client. Exchanges that start
 * under a guid and are answered by a choice name. Cooldown and context checks on a term for an
 * ordered pair of empires and a context id. Calls that report colonizations, ability changes and
 * entity actions to it. Counts of turns since the last neighbour colonization or fleet attack
 * between two empires. Tracking of which terms are newly available to an empire.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Amplitude;

/// <summary>
/// The contextual diplomacy: the terms that each empire may propose another as their context
/// changes, the exchanges under way with their answers, the terms' cooldowns, and what the empires
/// did to each other lately.
/// </summary>
public interface IContextualDiplomacyService {
	void ClientBeginTurn();

	void ClientEndTurn();

	void StartExchange(GameEntityGUID guid, Empire firstEmpire, Empire secondEmpire, ContextualDiplomaticTermDefinition definition, IGameEntity context, string moodMessageOverride, Dictionary<StaticString, ContextualDiplomaticTermDynamicEffectContext> dynamicEffectContexts);

	void RespondToExchange(GameEntityGUID guid, StaticString choiceName);

	/// <summary>
	/// Identifies the empire by its index rather than by an Empire object.
	/// </summary>
	void CancelExchangesInvolvingEmpire(int empireIndex);

	ContextualDiplomaticExchange GetExchangeByGUID(GameEntityGUID guid);

	/// <summary>The exchanges in which the empire is the one to answer.</summary>
	IEnumerable<ContextualDiplomaticExchange> GetExchanges(Empire empire);

	bool IsTermCoolingDown(StaticString termName, Empire firstEmpire, Empire secondEmpire, GameEntityGUID context);

	int GetTermCooldown(ContextualDiplomaticTermDefinition termDefition, Empire firstEmpire, Empire secondEmpire, GameEntityGUID context);

	bool IsContextActive(ContextualDiplomaticTermDefinition term, Empire firstEmpire, Empire secondEmpire, GameEntityGUID context);

	/// <summary>
	/// Takes the candidate context ids as a list to filter against the term and the empire pair.
	/// </summary>
	void FilterActiveContexts(ContextualDiplomaticTermDefinition term, Empire firstEmpire, Empire secondEmpire, List<GameEntityGUID> contexts);

	void NotifyDiplomaticAbilityChange(StaticString abilityName, CollectionChangeAction action, Empire initiator, Empire otherEmpire);

	void NotifySystemColonized(ColonizedStarSystem colonizedStarSystem);

	void ResetTurnOfLastNeighbourColonization(Empire firstEmpire, Empire secondEmpire);

	void ResetTurnOfLastFleetAttack(Empire firstEmpire, Empire secondEmpire);

	void NotifyEntityActionChange(EntityAction entityAction);

	int GetTurnsSinceLastNeighbourColonization(Empire firstEmpire, Empire secondEmpire);

	int GetTurnsSinceLastFleetAttack(Empire firstEmpire, Empire secondEmpire);

	bool IsTermNewlyAvailable(StaticString termName, Empire firstEmpire, Empire secondEmpire, GameEntityGUID contextGUID);

	bool HasNewlyAvailableTerms(Empire watchingEmpire);

	bool HasNewlyAvailableTermsWithEmpire(Empire watchingEmpire, Empire otherEmpire);

	void NotifyTermNoLongerNewlyAvailable(StaticString termName, Empire firstEmpire, Empire secondEmpire, GameEntityGUID contextGUID);

	/// <summary>
	/// Unlike the pair methods above, this identifies the two empires by their indices.
	/// </summary>
	void NotifyContextUpdated(int firstEmpireIndex, int secondEmpireIndex, ContextualDiplomacyFlag flag);

	void EnableContextUpdate(bool enabled);
}
