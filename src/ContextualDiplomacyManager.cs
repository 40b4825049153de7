/*
 * Tracks contextual diplomatic exchanges between major empires, together with per-term cooldowns,
 * records of terms a player has already seen, and per-pair interaction history such as the last
 * fleet attack and the last nearby colonization. Handlers for service events (fleet attacks,
 * influence, time bubbles, colonized systems, wars) cancel exchanges that have become invalid and
 * OR bit flags into each relation's DirtyFlag through NotifyContextUpdated. Update then recomputes
 * the available terms only for dirty relations, and only for terms whose condition flag matches a
 * set bit, while ClientBeginTurn recomputes every pair with the all-bits mask 255. StartExchange
 * and RespondToExchange move an exchange forward, and ClientEndTurn releases finished exchanges,
 * ticks cooldowns and prunes stale availability records. LoadGame registers exchanges through the
 * repository service set in BindServices, and it builds the relation grid that most other methods
 * index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Amplitude;
using Amplitude.Serialization;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// Version 3 gates the elements read in SerializeElements: history from version 1, cooldowns from 2
/// and availability records from 3, so an older save leaves the later fields at their initial
/// values.
/// </summary>
[SerializationVersion(3u)]
public class ContextualDiplomacyManager : GameAncillary, IContextualDiplomacyService, ISerializable, IService
{
    /// <summary>
    /// Scratch list reused by UpdateContextualTerms for the candidate context GUIDs of one term; it
    /// is cleared before each term is processed.
    /// </summary>
    private List<GameEntityGUID> contextCache = new List<GameEntityGUID>();

    /// <summary>
    /// Scratch list filled by FillAvailableContexts alongside contextCache and cleared before each
    /// term; nothing in this class reads it afterwards.
    /// </summary>
    private List<FailureInfo> failureInfosCache = new List<FailureInfo>();

    /// <summary>
    /// Outer key is the empire that was affected and inner key is the empire that acted, for
    /// example [attacked][attacker] or [neighbour owner][colonizer]. LoadGame creates no inner
    /// entry for an empire paired with itself.
    /// </summary>
    private Dictionary<int, Dictionary<int, EmpireInteractionHistory>> empireInteractionHistory;

    /// <summary>
    /// Exchanges in progress. Each one is also registered in the game entity repository, and
    /// ReleaseExchange is where it leaves both.
    /// </summary>
    private List<ContextualDiplomaticExchange> activeExchanges = new List<ContextualDiplomaticExchange>();

    /// <summary>
    /// Cooldowns keyed by term name, ordered empire pair and context GUID; ClientEndTurn decrements
    /// them and drops them once they reach zero.
    /// </summary>
    private List<ContextualDiplomaticTermCooldown> activeCooldowns = new List<ContextualDiplomaticTermCooldown>();

    /// <summary>
    /// Presence of a record means the term, pair and context are no longer newly available; absence
    /// means IsTermNewlyAvailable returns true. ClientEndTurn removes records whose term no longer
    /// applies, so the term counts as new again if it later returns.
    /// </summary>
    private List<ContextualDiplomaticTermAvailability> termsAvailability = new List<ContextualDiplomaticTermAvailability>();

    /// <summary>
    /// Snapshot of every term definition in the database, taken in LoadGame and iterated by
    /// UpdateContextualTerms.
    /// </summary>
    private ContextualDiplomaticTermDefinition[] contextualTermDefinitions;

    private IGameEntityRepositoryService gameEntityRepositoryService;

    private IEventService eventService;

    private IColonizedStarSystemRepositoryService systemRepositoryService;

    private IInfluenceService influenceService;

    private ITimeBubbleRepositoryService timeBubblesService;

    private IDiplomaticWarRepositoryService warService;

    /// <summary>
    /// Reused evaluation context; UpdateContextualTerms fills it for one empire pair and clears it
    /// before returning.
    /// </summary>
    private PrerequisiteContext prerequisiteContext = new PrerequisiteContext();

    /// <summary>
    /// Square grid [empire][otherEmpire] sized by the major empire count and built in LoadGame. It
    /// refers to the relation objects returned by each empire's foreign affairs agency, so
    /// DirtyFlag and AvailableContextualTerms live on those shared objects.
    /// </summary>
    private MajorDiplomaticRelation[][] diplomaticRelations;

    /// <summary>
    /// Gates Update; it is set only through EnableContextUpdate and starts false.
    /// </summary>
    private bool contextualUpdateEnabled;

    public event EventHandler<CollectionChangeEventArgs> DiplomaticExchangeCollectionChange;

    public event EventHandler<EventArgs> TermAvailabilityChange;

    /// <summary>
    /// Full recompute in both directions for every unordered pair with mask 255, after which both
    /// dirty flags are cleared. With 3 empires the loops visit (0,0), (0,1), (0,2), (1,1) and
    /// (1,2); diagonal calls return at once in UpdateContextualTerms, and row 2 is covered as j.
    /// </summary>
    void IContextualDiplomacyService.ClientBeginTurn()
    {
        for (int i = 0; i < diplomaticRelations.Length - 1; i++)
        {
            for (int j = i; j < diplomaticRelations[i].Length; j++)
            {
                UpdateContextualTerms(i, j, 255);
                UpdateContextualTerms(j, i, 255);
                diplomaticRelations[i][j].DirtyFlag = 0;
                diplomaticRelations[j][i].DirtyFlag = 0;
            }
        }
    }

    /// <summary>
    /// Runs three passes, each walking its list backwards because items are removed during the
    /// walk.
    /// </summary>
    void IContextualDiplomacyService.ClientEndTurn()
    {
        // An exchange whose current term is null has finished, because its last choice had no
        // resulting term (see RespondToExchange), so it is released here rather than at the moment
        // of the answer.
        for (int i = activeExchanges.Count - 1; i >= 0; i--)
        {
            ContextualDiplomaticExchange contextualDiplomaticExchange = activeExchanges[i];
            if (contextualDiplomaticExchange.CurrentTermDefinition == null)
            {
                ReleaseExchange(contextualDiplomaticExchange);
            }
        }

        for (int i = activeCooldowns.Count - 1; i >= 0; i--)
        {
            // A cooldown of 3 started during turn T drops to 2, 1 and 0 at the ends of T, T+1 and
            // T+2, and is removed at 0, so it blocks the term for three turn ends.
            activeCooldowns[i].RemainingTurns--;
            if (activeCooldowns[i].RemainingTurns <= 0)
            {
                activeCooldowns.RemoveAt(i);
            }
        }

        IDatabase<ContextualDiplomaticTermDefinition> database = Databases.GetDatabase<ContextualDiplomaticTermDefinition>();
        Game.AssertNotNull(database);
        for (int i = termsAvailability.Count - 1; i >= 0; i--)
        {
            ContextualDiplomaticTermAvailability contextualDiplomaticTermAvailability = termsAvailability[i];
            ContextualDiplomaticTermDefinition termDefinition;
            // A record whose term is no longer in the database cannot be checked, so it is
            // discarded.
            if (!database.TryGetValue(contextualDiplomaticTermAvailability.TermName, out termDefinition))
            {
                termsAvailability.RemoveAt(i);
                continue;
            }

            Empire empire = Game.Empires[contextualDiplomaticTermAvailability.FirstEmpireIndex];
            Empire otherEmpire = Game.Empires[contextualDiplomaticTermAvailability.SecondEmpireIndex];
            IGameEntity context = null;
            // An invalid ContextGUID means the term has no context and null is passed on. A valid
            // GUID whose entity no longer exists drops the record.
            if (contextualDiplomaticTermAvailability.ContextGUID.IsValid && !gameEntityRepositoryService.TryGetValue(contextualDiplomaticTermAvailability.ContextGUID, out context))
            {
                termsAvailability.RemoveAt(i);
            }
            else if (!termDefinition.CheckContext(empire, otherEmpire, checkFormOnly: false, context))
            {
                termsAvailability.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Creates and registers the exchange, starts its cooldown, informs listeners and the second
    /// empire, and then hides the started term from the first empire's list toward the second.
    /// </summary>
    void IContextualDiplomacyService.StartExchange(GameEntityGUID guid, Empire firstEmpire, Empire secondEmpire, ContextualDiplomaticTermDefinition definition, IGameEntity context, string moodMessageOverride, Dictionary<StaticString, ContextualDiplomaticTermDynamicEffectContext> dynamicEffectContexts)
    {
        ContextualDiplomaticExchange contextualDiplomaticExchange = new ContextualDiplomaticExchange(guid, firstEmpire, secondEmpire, context, definition, moodMessageOverride, dynamicEffectContexts);
        activeExchanges.Add(contextualDiplomaticExchange);
        gameEntityRepositoryService.Register(contextualDiplomaticExchange);
        // GameEntityGUID.Zero stands for "no context" in both the cooldown key and the
        // available-list removal, so later lookups without a context must use Zero as well.
        GameEntityGUID contextGUID = ((context != null) ? context.GUID : GameEntityGUID.Zero);
        // The cooldown starts when the exchange opens, not when it ends; CancelExchange removes it
        // again if the exchange is cancelled.
        if (definition.Cooldown > 0)
        {
            ContextualDiplomaticTermCooldown item = new ContextualDiplomaticTermCooldown(definition.Name, firstEmpire.Index, secondEmpire.Index, contextGUID, definition.Cooldown);
            activeCooldowns.Add(item);
        }

        NotifyExchangeCollectionChanged(CollectionChangeAction.Add, contextualDiplomaticExchange);
        IEventService service = Services.GetService<IEventService>();
        Game.AssertNotNull(service);
        service.Notify(new EventContextualDiplomaticExchangeStarted(secondEmpire, contextualDiplomaticExchange));
        RemoveActiveTermsFromAvailableList(firstEmpire.Index, secondEmpire.Index, definition, contextGUID);
    }

    /// <summary>
    /// Applies the chosen answer on the current term and passes the turn to the other side. The
    /// exchange must exist and have a current term, as the asserts require.
    /// </summary>
    void IContextualDiplomacyService.RespondToExchange(GameEntityGUID guid, StaticString choiceName)
    {
        IEventService service = Services.GetService<IEventService>();
        Game.AssertNotNull(service);
        ContextualDiplomaticExchange exchangeByGUID = ((IContextualDiplomacyService)this).GetExchangeByGUID(guid);
        Game.AssertNotNull(exchangeByGUID);
        Game.AssertNotNull(exchangeByGUID.CurrentTermDefinition);
        ContextualDiplomaticTermChoice choice = exchangeByGUID.CurrentTermDefinition.GetChoice(choiceName);
        Game.AssertNotNull(choice);
        if (choice.PopulationEventDefinitions != null)
        {
            // Population events go to the empire whose turn it is to answer, and they are raised
            // before the choice's effects are applied.
            Empire empire = (exchangeByGUID.FirstEmpireIsActive ? exchangeByGUID.FirstEmpire : exchangeByGUID.SecondEmpire);
            service.Notify(new EventTriggerPopulationEvent(empire, empire, choice.PopulationEventDefinitions));
        }

        // While the flag is set, ClientCancelInvalidExchanges skips this exchange, so events
        // raised by its own effects cannot cancel it partway through.
        exchangeByGUID.IsApplyingEffects = true;
        choice.ApplyEffects(exchangeByGUID);
        exchangeByGUID.IsApplyingEffects = false;
        // The active side flips before the next term is set. A null ResultingTermDefinition leaves
        // the exchange finished, and ClientEndTurn releases it.
        exchangeByGUID.FirstEmpireIsActive = !exchangeByGUID.FirstEmpireIsActive;
        exchangeByGUID.SetCurrentTermDefinition(choice.ResultingTermDefinition, choice.IsPositive);
        NotifyExchangeCollectionChanged(CollectionChangeAction.Refresh, exchangeByGUID);
        // The update event goes to the empire that must act next, after the flip.
        service.Notify(new EventContextualDiplomaticExchangeUpdated(exchangeByGUID.FirstEmpireIsActive ? exchangeByGUID.FirstEmpire : exchangeByGUID.SecondEmpire, exchangeByGUID));
    }

    /// <summary>
    /// Walks backwards because CancelExchange removes the exchange from activeExchanges.
    /// </summary>
    void IContextualDiplomacyService.CancelExchangesInvolvingEmpire(int empireIndex)
    {
        for (int i = activeExchanges.Count - 1; i >= 0; i--)
        {
            ContextualDiplomaticExchange contextualDiplomaticExchange = activeExchanges[i];
            if (contextualDiplomaticExchange.FirstEmpireIndex == empireIndex || contextualDiplomaticExchange.SecondEmpireIndex == empireIndex)
            {
                CancelExchange(contextualDiplomaticExchange);
            }
        }
    }

    /// <summary>
    /// Linear search by GUID; returns null when no active exchange matches.
    /// </summary>
    ContextualDiplomaticExchange IContextualDiplomacyService.GetExchangeByGUID(GameEntityGUID guid)
    {
        for (int i = 0; i < activeExchanges.Count; i++)
        {
            if (activeExchanges[i].GUID == guid)
            {
                return activeExchanges[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Yields only exchanges where this empire is the side expected to act: as first empire when
    /// FirstEmpireIsActive, as second empire otherwise. The iterator is lazy and reads the live
    /// list at each step.
    /// </summary>
    IEnumerable<ContextualDiplomaticExchange> IContextualDiplomacyService.GetExchanges(Empire empire)
    {
        int exchangeIndex = 0;
        while (exchangeIndex < activeExchanges.Count)
        {
            ContextualDiplomaticExchange exchange = activeExchanges[exchangeIndex];
            if (exchange.FirstEmpire == empire && exchange.FirstEmpireIsActive)
            {
                yield return exchange;
            }
            else if (exchange.SecondEmpire == empire && !exchange.FirstEmpireIsActive)
            {
                yield return exchange;
            }

            exchangeIndex++;
        }
    }

    /// <summary>
    /// Matching uses the term name, the ordered pair (first and second are not interchangeable) and
    /// the exact context GUID.
    /// </summary>
    bool IContextualDiplomacyService.IsTermCoolingDown(StaticString termName, Empire firstEmpire, Empire secondEmpire, GameEntityGUID context)
    {
        for (int i = 0; i < activeCooldowns.Count; i++)
        {
            ContextualDiplomaticTermCooldown contextualDiplomaticTermCooldown = activeCooldowns[i];
            if (contextualDiplomaticTermCooldown.TermName != termName || contextualDiplomaticTermCooldown.FirstEmpireIndex != firstEmpire.Index || contextualDiplomaticTermCooldown.SecondEmpireIndex != secondEmpire.Index || contextualDiplomaticTermCooldown.ContextGUID != context)
            {
                continue;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the remaining turns of the matching cooldown, or -1 when none is running.
    /// </summary>
    int IContextualDiplomacyService.GetTermCooldown(ContextualDiplomaticTermDefinition termDefition, Empire firstEmpire, Empire secondEmpire, GameEntityGUID context)
    {
        for (int i = 0; i < activeCooldowns.Count; i++)
        {
            ContextualDiplomaticTermCooldown contextualDiplomaticTermCooldown = activeCooldowns[i];
            if (contextualDiplomaticTermCooldown.TermName != termDefition.Name || contextualDiplomaticTermCooldown.FirstEmpireIndex != firstEmpire.Index || contextualDiplomaticTermCooldown.SecondEmpireIndex != secondEmpire.Index || contextualDiplomaticTermCooldown.ContextGUID != context)
            {
                continue;
            }

            return contextualDiplomaticTermCooldown.RemainingTurns;
        }

        return -1;
    }

    /// <summary>
    /// Matches on FirstTermName, the term that opened the exchange, so an exchange that has moved
    /// on to another term still counts as using its original context.
    /// </summary>
    bool IContextualDiplomacyService.IsContextActive(ContextualDiplomaticTermDefinition term, Empire firstEmpire, Empire secondEmpire, GameEntityGUID context)
    {
        for (int i = 0; i < activeExchanges.Count; i++)
        {
            ContextualDiplomaticExchange contextualDiplomaticExchange = activeExchanges[i];
            if (contextualDiplomaticExchange.FirstTermName != term.Name || contextualDiplomaticExchange.FirstEmpire != firstEmpire || contextualDiplomaticExchange.SecondEmpire != secondEmpire)
            {
                continue;
            }

            if (context == contextualDiplomaticExchange.ContextGUID)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Edits the caller's list in place, removing every GUID already used by an exchange opened
    /// with this term between the same ordered pair. The backward inner loop removes duplicates as
    /// well.
    /// </summary>
    void IContextualDiplomacyService.FilterActiveContexts(ContextualDiplomaticTermDefinition term, Empire firstEmpire, Empire secondEmpire, List<GameEntityGUID> contexts)
    {
        for (int i = 0; i < activeExchanges.Count; i++)
        {
            ContextualDiplomaticExchange contextualDiplomaticExchange = activeExchanges[i];
            if (contextualDiplomaticExchange.FirstTermName != term.Name || contextualDiplomaticExchange.FirstEmpire != firstEmpire || contextualDiplomaticExchange.SecondEmpire != secondEmpire)
            {
                continue;
            }

            for (int j = contexts.Count - 1; j >= 0; j--)
            {
                if (contexts[j] == contextualDiplomaticExchange.ContextGUID)
                {
                    contexts.RemoveAt(j);
                }
            }
        }
    }

    /// <summary>
    /// Ability changes are accepted but have no effect here.
    /// </summary>
    void IContextualDiplomacyService.NotifyDiplomaticAbilityChange(StaticString abilityName, CollectionChangeAction action, Empire initiator, Empire otherEmpire)
    {
    }

    /// <summary>
    /// Colonization by a non-major empire is ignored.
    /// </summary>
    void IContextualDiplomacyService.NotifySystemColonized(ColonizedStarSystem colonizedStarSystem)
    {
        if (!(colonizedStarSystem.Empire is MajorEmpire))
        {
            return;
        }

        IEnumerable<ColonizedStarSystem> neighboursAndCloseSystems = systemRepositoryService.GetNeighboursAndCloseSystems(colonizedStarSystem.Node);
        foreach (ColonizedStarSystem item in neighboursAndCloseSystems)
        {
            // For each nearby system owned by a different major empire, the current turn is stored
            // in history[owner][colonizer], which GetTurnsSinceLastNeighbourColonization reads
            // later.
            if (item.Empire != colonizedStarSystem.Empire && item.Empire is MajorEmpire)
            {
                EmpireInteractionHistory empireInteractionHistory = this.empireInteractionHistory[item.Empire.Index][colonizedStarSystem.Empire.Index];
                empireInteractionHistory.TurnOfLastNeighbourColonization = Game.Turn;
            }
        }
    }

    /// <summary>
    /// Setting -1 makes GetTurnsSinceLastNeighbourColonization return int.MaxValue, as if no
    /// colonization had happened. A missing empire index is logged and nothing changes.
    /// </summary>
    void IContextualDiplomacyService.ResetTurnOfLastNeighbourColonization(Empire firstEmpire, Empire secondEmpire)
    {
        Dictionary<int, EmpireInteractionHistory> histories;
        if (!empireInteractionHistory.TryGetValue(firstEmpire.Index, out histories))
        {
            Game.LogError("{0} is not a valid empire for empire history reset.", firstEmpire);
            return;
        }

        EmpireInteractionHistory history;
        if (!histories.TryGetValue(secondEmpire.Index, out history))
        {
            Game.LogError("{0} is not a valid empire for empire history reset.", secondEmpire);
            return;
        }

        history.TurnOfLastNeighbourColonization = -1;
    }

    /// <summary>
    /// Same as the colonization reset but for the fleet attack turn; -1 makes
    /// GetTurnsSinceLastFleetAttack return int.MaxValue.
    /// </summary>
    void IContextualDiplomacyService.ResetTurnOfLastFleetAttack(Empire firstEmpire, Empire secondEmpire)
    {
        Dictionary<int, EmpireInteractionHistory> histories;
        if (!empireInteractionHistory.TryGetValue(firstEmpire.Index, out histories))
        {
            Game.LogError("{0} is not a valid empire for empire history reset.", firstEmpire);
            return;
        }

        EmpireInteractionHistory history;
        if (!histories.TryGetValue(secondEmpire.Index, out history))
        {
            Game.LogError("{0} is not a valid empire for empire history reset.", secondEmpire);
            return;
        }

        history.TurnOfLastFleetAttack = -1;
    }

    /// <summary>
    /// Only rooting, resource transfer and move fleet actions are handled. All three check the
    /// initiator's exchanges for cancellation, while a move marks nothing dirty.
    /// </summary>
    void IContextualDiplomacyService.NotifyEntityActionChange(EntityAction entityAction)
    {
        if (!(entityAction is RootNodeFleetAction) && !(entityAction is TransferResourcesFleetAction) && !(entityAction is MoveToFleetAction))
        {
            return;
        }

        ClientCancelInvalidExchanges(entityAction.Initiator.EmpireIndex);
        Fleet fleet = entityAction.Initiator as Fleet;
        Game.AssertNotNull(fleet);
        if (entityAction is RootNodeFleetAction)
        {
            // Each system owner at the fleet's next valid node gets its relation toward the
            // fleet's empire flagged; a system owned by the fleet's own empire is skipped by
            // NotifyContextUpdated.
            IEnumerable<ColonizedStarSystem> values = systemRepositoryService.GetValues(fleet.Position.NextValidNodePosition);
            foreach (ColonizedStarSystem item in values)
            {
                ((IContextualDiplomacyService)this).NotifyContextUpdated(item.Empire.Index, fleet.Empire.Index, ContextualDiplomacyFlag.NodeRooted);
            }
        }
        else if (entityAction is TransferResourcesFleetAction)
        {
            IEnumerable<ColonizedStarSystem> values = systemRepositoryService.GetValues(fleet.Position.NextValidNodePosition);
            foreach (ColonizedStarSystem item in values)
            {
                ((IContextualDiplomacyService)this).NotifyContextUpdated(item.Empire.Index, fleet.Empire.Index, ContextualDiplomacyFlag.SystemLeeched);
            }
        }
    }

    /// <summary>
    /// A missing pair or a -1 turn returns int.MaxValue, so "never" compares as very long ago.
    /// Otherwise, for example, turn 12 minus a recorded turn 9 gives 3.
    /// </summary>
    int IContextualDiplomacyService.GetTurnsSinceLastNeighbourColonization(Empire firstEmpire, Empire secondEmpire)
    {
        if (!empireInteractionHistory.TryGetValue(firstEmpire.Index, out var histories))
        {
            return int.MaxValue;
        }

        if (!histories.TryGetValue(secondEmpire.Index, out var history))
        {
            return int.MaxValue;
        }

        int turnOfLastNeighbourColonization = history.TurnOfLastNeighbourColonization;
        if (turnOfLastNeighbourColonization < 0)
        {
            return int.MaxValue;
        }

        return Game.Turn - turnOfLastNeighbourColonization;
    }

    /// <summary>
    /// Same rules as the colonization variant: a missing pair or -1 gives int.MaxValue, otherwise
    /// the current turn minus the recorded turn.
    /// </summary>
    int IContextualDiplomacyService.GetTurnsSinceLastFleetAttack(Empire firstEmpire, Empire secondEmpire)
    {
        if (!empireInteractionHistory.TryGetValue(firstEmpire.Index, out var histories))
        {
            return int.MaxValue;
        }

        if (!histories.TryGetValue(secondEmpire.Index, out var history))
        {
            return int.MaxValue;
        }

        int turnOfLastFleetAttack = history.TurnOfLastFleetAttack;
        if (turnOfLastFleetAttack < 0)
        {
            return int.MaxValue;
        }

        return Game.Turn - turnOfLastFleetAttack;
    }

    /// <summary>
    /// A term is newly available unless NotifyTermNoLongerNewlyAvailable has stored a record for
    /// this exact term, ordered pair and context.
    /// </summary>
    bool IContextualDiplomacyService.IsTermNewlyAvailable(StaticString termName, Empire firstEmpire, Empire secondEmpire, GameEntityGUID contextGUID)
    {
        for (int i = 0; i < termsAvailability.Count; i++)
        {
            ContextualDiplomaticTermAvailability contextualDiplomaticTermAvailability = termsAvailability[i];
            if (contextualDiplomaticTermAvailability.TermName != termName || contextualDiplomaticTermAvailability.FirstEmpireIndex != firstEmpire.Index || contextualDiplomaticTermAvailability.SecondEmpireIndex != secondEmpire.Index || contextualDiplomaticTermAvailability.ContextGUID != contextGUID)
            {
                continue;
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Indices at or beyond the grid length, which only covers major empires, return false. Grid
    /// column i corresponds to Game.Empires[i] because LoadGame built the grid from those indices.
    /// </summary>
    bool IContextualDiplomacyService.HasNewlyAvailableTerms(Empire watchingEmpire)
    {
        if (watchingEmpire.Index >= diplomaticRelations.Length)
        {
            return false;
        }

        for (int i = 0; i < diplomaticRelations[watchingEmpire.Index].Length; i++)
        {
            Empire empire = Game.Empires[i];
            MajorDiplomaticRelation majorDiplomaticRelation = diplomaticRelations[watchingEmpire.Index][i];
            for (int j = 0; j < majorDiplomaticRelation.AvailableContextualTerms.Count; j++)
            {
                MajorDiplomaticRelation.ContextualTermWithContext contextualTermWithContext = majorDiplomaticRelation.AvailableContextualTerms[j];
                if (((IContextualDiplomacyService)this).IsTermNewlyAvailable(contextualTermWithContext.Term.Name, watchingEmpire, empire, contextualTermWithContext.TermContextGuid))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same check as HasNewlyAvailableTerms, limited to one other empire; out-of-range indices
    /// return false.
    /// </summary>
    bool IContextualDiplomacyService.HasNewlyAvailableTermsWithEmpire(Empire watchingEmpire, Empire otherEmpire)
    {
        if (watchingEmpire.Index >= diplomaticRelations.Length || otherEmpire.Index >= diplomaticRelations[watchingEmpire.Index].Length)
        {
            return false;
        }

        MajorDiplomaticRelation majorDiplomaticRelation = diplomaticRelations[watchingEmpire.Index][otherEmpire.Index];
        for (int i = 0; i < majorDiplomaticRelation.AvailableContextualTerms.Count; i++)
        {
            MajorDiplomaticRelation.ContextualTermWithContext contextualTermWithContext = majorDiplomaticRelation.AvailableContextualTerms[i];
            if (((IContextualDiplomacyService)this).IsTermNewlyAvailable(contextualTermWithContext.Term.Name, watchingEmpire, otherEmpire, contextualTermWithContext.TermContextGuid))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Adds a record only if none matches yet, so duplicates are never stored, and
    /// TermAvailabilityChange is raised only when a record is added.
    /// </summary>
    void IContextualDiplomacyService.NotifyTermNoLongerNewlyAvailable(StaticString termName, Empire firstEmpire, Empire secondEmpire, GameEntityGUID contextGUID)
    {
        for (int i = 0; i < termsAvailability.Count; i++)
        {
            ContextualDiplomaticTermAvailability contextualDiplomaticTermAvailability = termsAvailability[i];
            if (contextualDiplomaticTermAvailability.TermName != termName || contextualDiplomaticTermAvailability.FirstEmpireIndex != firstEmpire.Index || contextualDiplomaticTermAvailability.SecondEmpireIndex != secondEmpire.Index || contextualDiplomaticTermAvailability.ContextGUID != contextGUID)
            {
                continue;
            }

            return;
        }

        termsAvailability.Add(new ContextualDiplomaticTermAvailability(termName, firstEmpire.Index, secondEmpire.Index, contextGUID));
        NotifyTermAvailabilityChange();
    }

    /// <summary>
    /// ORs the flag into the pair's mask. Self pairs, a grid not yet built by LoadGame, and indices
    /// outside the grid are ignored. Flags accumulate until Update or ClientBeginTurn clears them.
    /// </summary>
    void IContextualDiplomacyService.NotifyContextUpdated(int firstEmpireIndex, int secondEmpireIndex, ContextualDiplomacyFlag flag)
    {
        if (firstEmpireIndex != secondEmpireIndex && diplomaticRelations != null && firstEmpireIndex < diplomaticRelations.Length && secondEmpireIndex < diplomaticRelations[firstEmpireIndex].Length)
        {
            diplomaticRelations[firstEmpireIndex][secondEmpireIndex].DirtyFlag |= (int)flag;
        }
    }

    void IContextualDiplomacyService.EnableContextUpdate(bool enabled)
    {
        contextualUpdateEnabled = enabled;
    }

    private void NotifyTermAvailabilityChange()
    {
        if (this.TermAvailabilityChange != null)
        {
            this.TermAvailabilityChange(this, new EventArgs());
        }
    }

    public override void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider)
    {
        base.SerializeAttributes(serializer, versionProvider);
    }

    /// <summary>
    /// Element order and version checks must stay in step with the SerializationVersion attribute.
    /// On a version 0 save, empireInteractionHistory stays null and LoadGame builds a fresh one.
    /// </summary>
    public override void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider)
    {
        base.SerializeElements(serializer, versionProvider);
        activeExchanges = serializer.SerializeElement("ActiveExchanges", activeExchanges);
        uint versionNumber = versionProvider.GetVersionNumber();
        if (versionNumber >= 1)
        {
            empireInteractionHistory = serializer.SerializeElement<int, Dictionary<int, EmpireInteractionHistory>>("EmpireInteractionHistory", empireInteractionHistory);
        }

        if (versionNumber >= 2)
        {
            activeCooldowns = serializer.SerializeElement("ActiveCooldowns", activeCooldowns);
        }

        if (versionNumber >= 3)
        {
            termsAvailability = serializer.SerializeElement("TermsAvailability", termsAvailability);
        }
    }

    /// <summary>
    /// Registers each saved exchange with the repository and loads it, builds the history if the
    /// save had none, snapshots the term definitions and builds the relation grid.
    /// </summary>
    public override IEnumerator LoadGame(Game game)
    {
        yield return base.LoadGame(game);
        for (int i = 0; i < activeExchanges.Count; i++)
        {
            gameEntityRepositoryService.Register(activeExchanges[i]);
            activeExchanges[i].LoadGame(game);
        }

        if (empireInteractionHistory == null)
        {
            // With 3 majors this creates keys 0, 1 and 2, each holding two entries for the other
            // empires, all starting with -1 turns.
            empireInteractionHistory = new Dictionary<int, Dictionary<int, EmpireInteractionHistory>>(game.MajorEmpiresCount);
            for (int j = 0; j < game.MajorEmpiresCount; j++)
            {
                Dictionary<int, EmpireInteractionHistory> dictionary = new Dictionary<int, EmpireInteractionHistory>(game.MajorEmpiresCount);
                empireInteractionHistory.Add(j, dictionary);
                for (int k = 0; k < game.MajorEmpiresCount; k++)
                {
                    if (j != k)
                    {
                        dictionary.Add(k, new EmpireInteractionHistory());
                    }
                }
            }
        }

        IDatabase<ContextualDiplomaticTermDefinition> database = Databases.GetDatabase<ContextualDiplomaticTermDefinition>();
        Game.AssertNotNull(database);
        contextualTermDefinitions = database.GetValues();
        int majorEmpiresCount = game.MajorEmpiresCount;
        // The grid is rebuilt on every load and points at the relation objects the agencies
        // return; GetDiplomaticRelation results that are not MajorDiplomaticRelation become null.
        diplomaticRelations = new MajorDiplomaticRelation[majorEmpiresCount][];
        for (int l = 0; l < majorEmpiresCount; l++)
        {
            DepartmentOfForeignAffairs agency = game.Empires[l].GetAgency<DepartmentOfForeignAffairs>();
            Game.AssertNotNull(agency);
            diplomaticRelations[l] = new MajorDiplomaticRelation[majorEmpiresCount];
            for (int m = 0; m < majorEmpiresCount; m++)
            {
                diplomaticRelations[l][m] = agency.GetDiplomaticRelation(m) as MajorDiplomaticRelation;
            }
        }
    }

    /// <summary>
    /// Each subscription follows its own BindService, so the field it uses has already been set.
    /// The class registers itself as IContextualDiplomacyService only after every dependency is
    /// bound.
    /// </summary>
    public override IEnumerator BindServices(IServiceContainer serviceContainer)
    {
        yield return base.BindServices();
        yield return BindService(delegate (IGameEntityRepositoryService service)
        {
            gameEntityRepositoryService = service;
            return;
        });
        yield return BindService(delegate (IEventService service)
        {
            eventService = service;
            return;
        });
        eventService.EventRaised += EventService_EventRaised;
        yield return BindService(delegate (IInfluenceService service)
        {
            influenceService = service;
            return;
        });
        influenceService.InfluenceUpdated += InfluenceService_InfluenceUpdated;
        yield return BindService(delegate (ITimeBubbleRepositoryService service)
        {
            timeBubblesService = service;
            return;
        });
        timeBubblesService.TimeBubblesCollectionChange += TimeBubblesService_TimeBubblesCollectionChange;
        yield return BindService(delegate (IColonizedStarSystemRepositoryService service)
        {
            systemRepositoryService = service;
            return;
        });
        systemRepositoryService.OnColonizedStarSystemCollectionChanged += SystemRepositoryService_OnColonizedStarSystemCollectionChanged;
        yield return BindService(delegate (IDiplomaticWarRepositoryService service)
        {
            warService = service;
            return;
        });
        warService.OnWarCollectionChange += WarService_OnWarCollectionChange;
        serviceContainer.AddService<IContextualDiplomacyService>(this);
    }

    /// <summary>
    /// Unsubscribes every handler and clears the service fields before removing itself from the
    /// container and calling the base.
    /// </summary>
    public override void UnbindServices(IServiceContainer serviceContainer)
    {
        if (eventService != null)
        {
            eventService.EventRaised -= EventService_EventRaised;
            eventService = null;
        }

        if (influenceService != null)
        {
            influenceService.InfluenceUpdated -= InfluenceService_InfluenceUpdated;
            influenceService = null;
        }

        if (timeBubblesService != null)
        {
            timeBubblesService.TimeBubblesCollectionChange -= TimeBubblesService_TimeBubblesCollectionChange;
            timeBubblesService = null;
        }

        if (systemRepositoryService != null)
        {
            systemRepositoryService.OnColonizedStarSystemCollectionChanged -= SystemRepositoryService_OnColonizedStarSystemCollectionChanged;
            systemRepositoryService = null;
        }

        if (warService != null)
        {
            warService.OnWarCollectionChange -= WarService_OnWarCollectionChange;
            warService = null;
        }

        gameEntityRepositoryService = null;
        serviceContainer.RemoveService<IContextualDiplomacyService>();
        base.UnbindServices(serviceContainer);
    }

    /// <summary>
    /// Releases every active exchange and drops the definition snapshot; the exchange list is
    /// cleared after the loop, so the loop never sees a shrinking list.
    /// </summary>
    protected override void Releasing()
    {
        base.Releasing();
        for (int i = 0; i < activeExchanges.Count; i++)
        {
            activeExchanges[i].Release();
        }

        activeExchanges.Clear();
        contextualTermDefinitions = null;
    }

    /// <summary>
    /// Does nothing unless enabled. For each unordered pair, each direction is recomputed with its
    /// own stored mask and then cleared. refreshAll is always false here, so 255 is never forced.
    /// </summary>
    private void Update()
    {
        if (!contextualUpdateEnabled)
        {
            return;
        }

        bool refreshAll = false;
        for (int i = 0; i < diplomaticRelations.Length - 1; i++)
        {
            for (int j = i; j < diplomaticRelations[i].Length; j++)
            {
                int dirtyFlag = ((!refreshAll) ? diplomaticRelations[i][j].DirtyFlag : 255);
                if (dirtyFlag != 0)
                {
                    UpdateContextualTerms(i, j, dirtyFlag);
                    diplomaticRelations[i][j].DirtyFlag = 0;
                }

                dirtyFlag = ((!refreshAll) ? diplomaticRelations[j][i].DirtyFlag : 255);
                if (dirtyFlag != 0)
                {
                    UpdateContextualTerms(j, i, dirtyFlag);
                    diplomaticRelations[j][i].DirtyFlag = 0;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the first empire's available terms toward the second empire for the terms the mask
    /// selects, then raises TermAvailabilityChange even if the list did not change. A zero mask or
    /// a self pair returns at once.
    /// </summary>
    private void UpdateContextualTerms(int firstEmpireIndex, int secondEmpireIndex, int dirtyFlag)
    {
        if (dirtyFlag == 0 || firstEmpireIndex == secondEmpireIndex)
        {
            return;
        }

        Empire empire = Game.Empires[firstEmpireIndex];
        Empire otherEmpire = Game.Empires[secondEmpireIndex];
        // The first empire is the evaluated simulation object and the other empire is registered
        // under OtherEmpireContextName; both stay set for the whole loop and are cleared at the
        // end.
        prerequisiteContext.SimulationObject = empire.SimulationObject;
        prerequisiteContext.Register(InterpreterContext.ContextName, empire.SimulationObject);
        prerequisiteContext.InterpreterContext.Register(ContextualDiplomaticTermDefinition.OtherEmpireContextName, otherEmpire.SimulationObject);
        foreach (ContextualDiplomaticTermDefinition contextualDiplomaticTermDefinition in contextualTermDefinitions)
        {
            // With mask 255 every term is processed. Otherwise a term is skipped when it has no
            // condition or its condition flag shares no bit with the mask, so condition-less terms
            // refresh only on a full refresh.
            if (dirtyFlag != 255 && (contextualDiplomaticTermDefinition.Condition == null || (dirtyFlag & (int)contextualDiplomaticTermDefinition.Condition.Flag) == 0))
            {
                continue;
            }

            List<MajorDiplomaticRelation.ContextualTermWithContext> availableContextualTerms = diplomaticRelations[firstEmpireIndex][secondEmpireIndex].AvailableContextualTerms;
            Game.AssertNotNull(availableContextualTerms);
            // Old entries for this term are dropped before the term's contexts are recomputed, so
            // each term is rebuilt from scratch.
            for (int i = availableContextualTerms.Count - 1; i >= 0; i--)
            {
                if (availableContextualTerms[i].Term == contextualDiplomaticTermDefinition)
                {
                    availableContextualTerms.RemoveAt(i);
                }
            }

            contextCache.Clear();
            failureInfosCache.Clear();
            // One dynamic effect list is built per term and shared by every entry added for that
            // term's contexts.
            List<ContextualDiplomaticTermDynamicEffectContext> dynamicEffectContexts = new List<ContextualDiplomaticTermDynamicEffectContext>();
            contextualDiplomaticTermDefinition.FillAvailableContexts(empire, otherEmpire, prerequisiteContext, contextCache, failureInfosCache);
            ((IContextualDiplomacyService)this).FilterActiveContexts(contextualDiplomaticTermDefinition, empire, otherEmpire, contextCache);
            contextualDiplomaticTermDefinition.FillAvailableDynamicContexts(empire, otherEmpire, useFirstEmpireForProduction: false, dynamicEffectContexts);
            for (int j = 0; j < contextCache.Count; j++)
            {
                GameEntityGUID gameEntityGUID = contextCache[j];
                // Contexts used by an active exchange were already removed by
                // FilterActiveContexts; contexts still in cooldown are skipped here.
                if (!((IContextualDiplomacyService)this).IsTermCoolingDown(contextualDiplomaticTermDefinition.Name, empire, otherEmpire, gameEntityGUID))
                {
                    availableContextualTerms.Add(new MajorDiplomaticRelation.ContextualTermWithContext(contextualDiplomaticTermDefinition, gameEntityGUID, dynamicEffectContexts));
                }
            }
        }

        prerequisiteContext.InterpreterContext.Clear();
        prerequisiteContext.SimulationObject = null;
        NotifyTermAvailabilityChange();
    }

    /// <summary>
    /// Removes only entries with this exact term and context, and raises the change event only if
    /// something was removed. Self pairs and indices outside the grid are ignored.
    /// </summary>
    private void RemoveActiveTermsFromAvailableList(int firstEmpireIndex, int secondEmpireIndex, ContextualDiplomaticTermDefinition term, GameEntityGUID contextGUID)
    {
        if (firstEmpireIndex == secondEmpireIndex || firstEmpireIndex >= diplomaticRelations.Length || secondEmpireIndex >= diplomaticRelations[firstEmpireIndex].Length)
        {
            return;
        }

        List<MajorDiplomaticRelation.ContextualTermWithContext> availableContextualTerms = diplomaticRelations[firstEmpireIndex][secondEmpireIndex].AvailableContextualTerms;
        bool removed = false;
        for (int i = availableContextualTerms.Count - 1; i >= 0; i--)
        {
            if (availableContextualTerms[i].Term == term && availableContextualTerms[i].TermContextGuid == contextGUID)
            {
                availableContextualTerms.RemoveAt(i);
                removed = true;
            }
        }

        if (removed)
        {
            NotifyTermAvailabilityChange();
        }
    }

    /// <summary>
    /// The default of -1 checks every exchange; otherwise only exchanges involving that empire are
    /// checked. Exchanges in the middle of RespondToExchange are never cancelled here.
    /// </summary>
    private void ClientCancelInvalidExchanges(int empireInvolvedIndex = -1)
    {
        for (int i = activeExchanges.Count - 1; i >= 0; i--)
        {
            ContextualDiplomaticExchange contextualDiplomaticExchange = activeExchanges[i];
            if (empireInvolvedIndex != -1 && contextualDiplomaticExchange.FirstEmpireIndex != empireInvolvedIndex && contextualDiplomaticExchange.SecondEmpireIndex != empireInvolvedIndex)
            {
                continue;
            }

            if (!contextualDiplomaticExchange.IsApplyingEffects && contextualDiplomaticExchange.MustBeCancelled())
            {
                CancelExchange(contextualDiplomaticExchange);
            }
        }
    }

    /// <summary>
    /// When the attacker is the first empire (sender), exchanges whose current term cancels on Both
    /// or SenderOnly are cancelled; when the attacker is the second empire (receiver), Both or
    /// ReceiverOnly applies. Terms with None are kept.
    /// </summary>
    private void ClientCancelExchangesFollowingWarDeclaration(Empire attacker)
    {
        for (int i = activeExchanges.Count - 1; i >= 0; i--)
        {
            ContextualDiplomaticExchange contextualDiplomaticExchange = activeExchanges[i];
            if (contextualDiplomaticExchange.CurrentTermDefinition == null || contextualDiplomaticExchange.CurrentTermDefinition.CancelOnWarDeclaration == ContextualDiplomaticTermDefinition.WarDeclarationType.None)
            {
                continue;
            }

            if (contextualDiplomaticExchange.FirstEmpire == attacker)
            {
                if (contextualDiplomaticExchange.CurrentTermDefinition.CancelOnWarDeclaration != ContextualDiplomaticTermDefinition.WarDeclarationType.Both && contextualDiplomaticExchange.CurrentTermDefinition.CancelOnWarDeclaration != ContextualDiplomaticTermDefinition.WarDeclarationType.SenderOnly)
                {
                    continue;
                }
            }
            else if (contextualDiplomaticExchange.SecondEmpire == attacker && contextualDiplomaticExchange.CurrentTermDefinition.CancelOnWarDeclaration != ContextualDiplomaticTermDefinition.WarDeclarationType.Both && contextualDiplomaticExchange.CurrentTermDefinition.CancelOnWarDeclaration != ContextualDiplomaticTermDefinition.WarDeclarationType.ReceiverOnly)
            {
                continue;
            }

            CancelExchange(contextualDiplomaticExchange);
        }
    }

    /// <summary>
    /// Both empires are notified, and the cooldown started by this exchange's opening term is
    /// removed, so the term can be offered again at once. The exchange is then released.
    /// </summary>
    private void CancelExchange(ContextualDiplomaticExchange exchange)
    {
        eventService.Notify(new EventContextualDiplomaticExchangeCancelled(exchange.FirstEmpire, exchange));
        eventService.Notify(new EventContextualDiplomaticExchangeCancelled(exchange.SecondEmpire, exchange));
        for (int i = activeCooldowns.Count - 1; i >= 0; i--)
        {
            ContextualDiplomaticTermCooldown contextualDiplomaticTermCooldown = activeCooldowns[i];
            if (contextualDiplomaticTermCooldown.TermName == exchange.FirstTermName && contextualDiplomaticTermCooldown.FirstEmpireIndex == exchange.FirstEmpireIndex && contextualDiplomaticTermCooldown.SecondEmpireIndex == exchange.SecondEmpireIndex && contextualDiplomaticTermCooldown.ContextGUID == exchange.ContextGUID)
            {
                activeCooldowns.RemoveAt(i);
            }
        }

        ReleaseExchange(exchange);
    }

    /// <summary>
    /// Listeners hear about the removal before the exchange is unregistered, taken off the list and
    /// released.
    /// </summary>
    private void ReleaseExchange(ContextualDiplomaticExchange exchange)
    {
        NotifyExchangeCollectionChanged(CollectionChangeAction.Remove, exchange);
        gameEntityRepositoryService.Unregister(exchange);
        activeExchanges.Remove(exchange);
        exchange.Release();
    }

    /// <summary>
    /// Only non-privateer fleet attacks between empires that have a history entry are recorded. The
    /// turn goes into history[attacked][attacker] and the attacked empire's relation toward the
    /// attacker is marked dirty.
    /// </summary>
    private void EventService_EventRaised(object sender, EventRaisedEventArgs e)
    {
        EventFleetHasAttackedAnEnemy eventFleetHasAttackedAnEnemy = e.RaisedEvent as EventFleetHasAttackedAnEnemy;
        if (eventFleetHasAttackedAnEnemy == null)
        {
            return;
        }

        if (eventFleetHasAttackedAnEnemy.InvolvesPrivateers)
        {
            return;
        }

        if (!this.empireInteractionHistory.ContainsKey(eventFleetHasAttackedAnEnemy.AttackedEmpire.Index) || !this.empireInteractionHistory[eventFleetHasAttackedAnEnemy.AttackedEmpire.Index].ContainsKey(eventFleetHasAttackedAnEnemy.Empire.Index))
        {
            return;
        }

        Empire empire = eventFleetHasAttackedAnEnemy.Empire;
        Empire attackedEmpire = eventFleetHasAttackedAnEnemy.AttackedEmpire;
        EmpireInteractionHistory empireInteractionHistory = this.empireInteractionHistory[attackedEmpire.Index][empire.Index];
        empireInteractionHistory.TurnOfLastFleetAttack = Game.Turn;
        ((IContextualDiplomacyService)this).NotifyContextUpdated(attackedEmpire.Index, empire.Index, ContextualDiplomacyFlag.FleetAttacked);
    }

    /// <summary>
    /// Any influence change checks every exchange for cancellation; the array elements are passed
    /// as empire indices, and self pairs are skipped by NotifyContextUpdated.
    /// </summary>
    private void InfluenceService_InfluenceUpdated(object sender, InfluenceUpdatedEventArgs e)
    {
        ClientCancelInvalidExchanges();
        // Marks every relation toward each empire of the changed array dirty.
        for (int i = 0; i < e.EmpiresFleetWhoseInfluenceChanged.Length; i++)
        {
            for (int j = 0; j < diplomaticRelations.Length; j++)
            {
                ((IContextualDiplomacyService)this).NotifyContextUpdated(j, e.EmpiresFleetWhoseInfluenceChanged[i], ContextualDiplomacyFlag.FleetInfluenceChanged);
            }
        }
    }

    /// <summary>
    /// The cancellation check runs for any action except removal. Then each owner of a system at
    /// the bubble's node gets its relation toward the bubble's empire flagged.
    /// </summary>
    private void TimeBubblesService_TimeBubblesCollectionChange(object sender, CollectionChangeEventArgs e)
    {
        if (e.Action != CollectionChangeAction.Remove)
        {
            ClientCancelInvalidExchanges();
        }

        TimeBubble timeBubble = e.Element as TimeBubble;
        Game.AssertNotNull(timeBubble);
        Empire empire = timeBubble.Empire;
        Game.AssertNotNull(empire);
        IEnumerable<ColonizedStarSystem> values = systemRepositoryService.GetValues(timeBubble.NodePosition);
        foreach (ColonizedStarSystem item in values)
        {
            ((IContextualDiplomacyService)this).NotifyContextUpdated(item.Empire.Index, empire.Index, ContextualDiplomacyFlag.TimeBubbleChanged);
        }
    }

    /// <summary>
    /// The cancellation check runs only when a system is removed. Every empire's relation toward
    /// the system's owner is then flagged, but only once LoadGame has built the grid.
    /// </summary>
    private void SystemRepositoryService_OnColonizedStarSystemCollectionChanged(object sender, CollectionChangeEventArgs e)
    {
        if (e.Action == CollectionChangeAction.Remove)
        {
            ClientCancelInvalidExchanges();
        }

        if (diplomaticRelations != null)
        {
            ColonizedStarSystem colonizedStarSystem = e.Element as ColonizedStarSystem;
            Game.AssertNotNull(colonizedStarSystem);
            Empire empire = colonizedStarSystem.Empire;
            Game.AssertNotNull(empire);
            for (int i = 0; i < diplomaticRelations.Length; i++)
            {
                ((IContextualDiplomacyService)this).NotifyContextUpdated(i, empire.Index, ContextualDiplomacyFlag.ColonizationChanged);
            }
        }
    }

    /// <summary>
    /// Only new wars are handled, and exchanges are checked for each empire in the attacker group.
    /// </summary>
    private void WarService_OnWarCollectionChange(object sender, CollectionChangeEventArgs e)
    {
        if (e.Action != CollectionChangeAction.Add)
        {
            return;
        }

        WarInstance warInstance = e.Element as WarInstance;
        Game.AssertNotNull(warInstance);
        foreach (WarEmpire item in warInstance.AttackerGroup)
        {
            ClientCancelExchangesFollowingWarDeclaration(item.Empire);
        }
    }

    private void NotifyExchangeCollectionChanged(CollectionChangeAction action, ContextualDiplomaticExchange exchange)
    {
        if (this.DiplomaticExchangeCollectionChange != null)
        {
            this.DiplomaticExchangeCollectionChange(this, new CollectionChangeEventArgs(action, exchange));
        }
    }

    /// <summary>
    /// Turn values of -1 mean no event has been recorded; both values are saved as attributes.
    /// </summary>
    private class EmpireInteractionHistory : ISerializable
    {
        public int TurnOfLastFleetAttack { get; set; }

        public int TurnOfLastNeighbourColonization { get; set; }

        public EmpireInteractionHistory()
        {
            TurnOfLastFleetAttack = -1;
            TurnOfLastNeighbourColonization = -1;
        }

        public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider)
        {
            TurnOfLastFleetAttack = serializer.SerializeAttribute("TurnOfLastFleetAttack", TurnOfLastFleetAttack);
            TurnOfLastNeighbourColonization = serializer.SerializeAttribute("TurnOfLastNeighbourColonization", TurnOfLastNeighbourColonization);
        }

        public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider)
        {
        }
    }
}
