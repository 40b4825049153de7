/*
 * Evaluates and orders candidate game objects for quests, and keeps the set of active quest
 * effects. The filter and sorter helpers read their parameters from quest variables by name
 * through GetQuestVariableByName. The distance, entity and string filters return false, and the
 * sorters return null, when a name is blank, missing or holds the wrong type. Active effects live
 * in questEffects keyed by GUID: adding applies, registers and announces them, and removal
 * reverses those steps and reports population effects to the affected empire's
 * DepartmentOfTheInterior. The Serialize* helpers each read or write one kind of quest-variable
 * value, and two static unit tests round-trip and compare quest variables.
 */
using Amplitude;
using Amplitude.Serialization;
using Amplitude.Test;
using Amplitude.Unity;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Session;
using Amplitude.Unity.Simulation;
using Amplitude.Unity.Xml;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public partial class QuestManager : GameAncillary, IQuestDebugInfoProvider, IQuestManagementService, IQuestRepositoryService, ISerializable, IService, IRepositoryService<Quest>, IEnumerable<KeyValuePair<ulong, Quest>>, IDumpable, IEnumerable<Quest>
{
    /// <summary>
    /// Raised through NotifyEffectsChange after AddEffect and RemoveEffect, after
    /// RemoveEffectsOfQuest when something matched, and after every UpdateQuestEffects pass.
    /// </summary>
    public event EventHandler QuestEffectsChanged;

    /// <summary>
    /// Returns false when the wrapper holds no simulation object, so the prerequisite never
    /// receives null; otherwise the prerequisite's own check decides.
    /// </summary>
    private bool FilterSimulationObjectWrapperByPathPrerequisite(PathPrerequisite pathPrerequisite, SimulationObjectWrapper simulationObjectWrapper)
    {
        if (simulationObjectWrapper.SimulationObject == null)
        {
            return false;
        }
        return pathPrerequisite.Check(simulationObjectWrapper.SimulationObject);
    }

    /// <summary>
    /// Applies the wrapper variant's null guard to any ISimulationObjectProvider.
    /// </summary>
    private bool FilterSimulationObjectProviderByPathPrerequisite(PathPrerequisite pathPrerequisite, ISimulationObjectProvider simulationObjectProvider)
    {
        if (simulationObjectProvider.SimulationObject == null)
        {
            return false;
        }
        return pathPrerequisite.Check(simulationObjectProvider.SimulationObject);
    }

    /// <summary>
    /// Builds a prerequisite context rooted at the object and also registers the object under
    /// InterpreterContext.ContextName, so interpreter expressions can resolve it by that name. This
    /// overload has no null guard; the wrapper and provider overloads below add one before the same
    /// steps.
    /// </summary>
    private bool FilterSimulationObjectByInterpreterPrerequisite(InterpreterPrerequisite interpreterPrerequisite, SimulationObject simulationObject)
    {
        PrerequisiteContext context = new PrerequisiteContext(simulationObject);
        context.Register(InterpreterContext.ContextName, simulationObject);
        return interpreterPrerequisite.Check(context);
    }

    /// <summary>
    /// Wrapper overload of the interpreter check: an empty wrapper yields false before any context
    /// is built.
    /// </summary>
    private bool FilterSimulationObjectWrapperByInterpreterPrerequisite(InterpreterPrerequisite interpreterPrerequisite, SimulationObjectWrapper simulationObjectWrapper)
    {
        if (simulationObjectWrapper.SimulationObject == null)
        {
            return false;
        }
        PrerequisiteContext context = new PrerequisiteContext(simulationObjectWrapper.SimulationObject);
        context.Register(InterpreterContext.ContextName, simulationObjectWrapper.SimulationObject);
        return interpreterPrerequisite.Check(context);
    }

    /// <summary>
    /// Provider overload with the same empty-object guard and context setup.
    /// </summary>
    private bool FilterSimulationObjectProviderByInterpreterPrerequisite(InterpreterPrerequisite interpreterPrerequisite, ISimulationObjectProvider simulationObjectProvider)
    {
        if (simulationObjectProvider.SimulationObject == null)
        {
            return false;
        }
        PrerequisiteContext context = new PrerequisiteContext(simulationObjectProvider.SimulationObject);
        context.Register(InterpreterContext.ContextName, simulationObjectProvider.SimulationObject);
        return interpreterPrerequisite.Check(context);
    }

    /// <summary>
    /// Each criterion applies only when configured, and its result is ANDed onto passes, which
    /// starts true. A filter with nothing configured therefore accepts every system.
    /// </summary>
    private bool FilterSystemByStatus(QuestFilterSystemByStatus filter, StarSystemNode system)
    {
        bool passes = true;
        if (!string.IsNullOrEmpty(filter.OwnerVarName))
        {
            // An owner variable that is missing or holds no Empire skips this check rather than
            // failing it.
            QuestVariable questVariableByName = this.GetQuestVariableByName(new StaticString(filter.OwnerVarName));
            if (questVariableByName != null)
            {
                Empire owner = null;
                questVariableByName.TryGetValue<Empire>(out owner);
                if (owner != null)
                {
                    passes &= filter.CheckOwnerEmpire(system, owner);
                }
            }
        }
        if (!string.IsNullOrEmpty(filter.NonOwnerVarName))
        {
            QuestVariable variable = this.GetQuestVariableByName(new StaticString(filter.NonOwnerVarName));
            if (variable != null)
            {
                Empire empire = null;
                variable.TryGetValue<Empire>(out empire);
                if (empire != null)
                {
                    // This is the inverse of the owner check: the system passes only if the named
                    // empire does not own it.
                    passes &= !filter.CheckOwnerEmpire(system, empire);
                }
            }
        }
        StarSystemState starSystemState = filter.StarSystemState;
        // A None state disables its check. Example: with an owner set, StarSystemState None and a
        // colonization state set, the result is the owner check AND the colonization check.
        if (starSystemState != StarSystemState.None)
        {
            passes &= filter.CheckStarSystemState(system, starSystemState);
        }
        QuestFilterSystemByStatus.ColonizationState systemColonizationState = filter.SystemColonizationState;
        if (systemColonizationState != QuestFilterSystemByStatus.ColonizationState.None)
        {
            passes &= filter.CheckColonizationState(system, systemColonizationState);
        }
        return passes;
    }

    /// <summary>
    /// Counts curiosities on the system's planets that survive the empire-based exclusion and the
    /// optional displayed-type match. It then compares that count with targetCount according to
    /// CountOperation.
    /// </summary>
    private bool FilterSystemByCuriosity(QuestFilterSystemByCuriosity filter, StarSystemNode system)
    {
        // matchCount counts matching curiosities; targetCount, the count to reach, defaults to 1 when
        // CountVarName is empty, missing, or not an int.
        int matchCount = 0;
        int targetCount = 1;
        Empire empire = null;
        if (!string.IsNullOrEmpty(filter.CountVarName))
        {
            // A variable that exists but holds no int logs an error, and targetCount stays 1. A
            // missing variable also leaves 1, without a log.
            QuestVariable questVariableByName = this.GetQuestVariableByName(new StaticString(filter.CountVarName));
            if (questVariableByName != null)
            {
                int count;
                if (questVariableByName.TryGetValue<int>(out count))
                {
                    targetCount = count;
                }
                else
                {
                    Quest.LogError("[Quests] A FilterSystemByCuriosity has an invalid CountVarName!", new object[0]);
                }
            }
        }
        if (!string.IsNullOrEmpty(filter.EmpireVarName))
        {
            QuestVariable questVariableByName = this.GetQuestVariableByName(new StaticString(filter.EmpireVarName));
            // A variable of the wrong type logs an error here; below, empire is used only when it
            // is non-null.
            if ((questVariableByName != null) && !questVariableByName.TryGetValue<Empire>(out empire))
            {
                Quest.LogError("[Quests] A FilterSystemByCuriosity has an invalid EmpireVarName!", new object[0]);
            }
        }
        // Planets and their curiosities are walked in index order, and each curiosity that
        // survives adds one to matchCount.
        for (int i = 0; i < system.Planets.Count; i++)
        {
            Planet planet = system.Planets[i];
            for (int j = 0; j < planet.Curiosities.Count; j++)
            {
                Curiosity curiosity = planet.Curiosities[j];
                // excluded is set when the curiosity does not count. With no empire resolved, the
                // CanBeSeen and CanBeSearched cases log and keep the curiosity, so it still
                // counts.
                bool excluded = false;
                // Operations other than CanBeSeen and CanBeSearched leave excluded false, so every
                // curiosity passes this stage.
                switch (filter.FilteringOperation)
                {
                    case QuestFilterSystemByCuriosity.CuriosityFilteringOperation.CanBeSeen:
                        if (empire != null)
                        {
                            excluded = !curiosity.CanBeSeen(empire, null);
                        }
                        else
                        {
                            Quest.LogError("[Quests] A FilterSystemByCuriosity has a filtering operation defined but an invalid EmpireVarName!", new object[0]);
                        }
                        break;

                    case QuestFilterSystemByCuriosity.CuriosityFilteringOperation.CanBeSearched:
                        if (empire != null)
                        {
                            excluded = !curiosity.CanBeSearched(empire, null, null);
                        }
                        else
                        {
                            Quest.LogError("[Quests] A FilterSystemByCuriosity has a filtering operation defined but an invalid EmpireVarName!", new object[0]);
                        }
                        break;
                }
                if (!excluded)
                {
                    if (!string.IsNullOrEmpty(filter.DisplayedTypeVarName))
                    {
                        // The variable is looked up again for each curiosity. Only a variable
                        // holding a string narrows the match; a missing or non-string variable
                        // leaves every non-excluded curiosity counted.
                        QuestVariable questVariableByName = this.GetQuestVariableByName(new StaticString(filter.DisplayedTypeVarName));
                        string displayedType = null;
                        if ((questVariableByName != null) && questVariableByName.TryGetValue<string>(out displayedType))
                        {
                            if (curiosity.CuriosityDefinition.DisplayedType != new StaticString(displayedType))
                            {
                                // continue skips matchCount++ for a curiosity whose displayed type
                                // differs.
                                continue;
                            }
                        }
                    }
                    matchCount++;
                }
            }
        }
        // Max is an inclusive upper bound and Min an inclusive lower bound. Example: with
        // targetCount 2, three matches gives false for Max and true for Min, and zero matches
        // gives true for Max and false for Min.
        switch (filter.CountOperation)
        {
            case QuestFilterSystemByCuriosity.CuriosityCountOperation.Max:
                return (matchCount <= targetCount);

            case QuestFilterSystemByCuriosity.CuriosityCountOperation.Min:
                return (matchCount >= targetCount);
        }
        // Reached only for a CountOperation value that neither case handles.
        throw new NotImplementedException();
    }

    private bool FilterPlanetByCuriosity(QuestFilterPlanetByCuriosity filter, Planet planet)
    {
        // Same counting rules as FilterSystemByCuriosity, applied to the curiosities of one
        // planet. targetCount defaults to 1, so Min with no CountVarName means "at least one match".
        int matchCount = 0;
        int targetCount = 1;
        Empire empire = null;
        if (!string.IsNullOrEmpty(filter.CountVarName))
        {
            QuestVariable questVariableByName = this.GetQuestVariableByName(new StaticString(filter.CountVarName));
            if (questVariableByName != null)
            {
                int count;
                if (questVariableByName.TryGetValue<int>(out count))
                {
                    targetCount = count;
                }
                else
                {
                    Quest.LogError("[Quests] A FilterPlanetByCuriosity has an invalid CountVarName!", new object[0]);
                }
            }
        }
        if (!string.IsNullOrEmpty(filter.EmpireVarName))
        {
            QuestVariable questVariableByName = this.GetQuestVariableByName(new StaticString(filter.EmpireVarName));
            if ((questVariableByName != null) && !questVariableByName.TryGetValue<Empire>(out empire))
            {
                Quest.LogError("[Quests] A FilterPlanetByCuriosity has an invalid EmpireVarName!", new object[0]);
            }
        }
        // Follows the system variant's pipeline per curiosity: exclusion by the empire's view or
        // search rights, then the optional displayed-type match, then the count.
        for (int i = 0; i < planet.Curiosities.Count; i++)
        {
            Curiosity curiosity = planet.Curiosities[i];
            bool excluded = false;
            switch (filter.FilteringOperation)
            {
                case QuestFilterPlanetByCuriosity.PlanetCuriosityFilteringOperation.CanBeSeen:
                    if (empire != null)
                    {
                        excluded = !curiosity.CanBeSeen(empire, null);
                    }
                    else
                    {
                        Quest.LogError("[Quests] A FilterPlanetByCuriosity has a filtering operation defined but an invalid EmpireVarName!", new object[0]);
                    }
                    break;

                case QuestFilterPlanetByCuriosity.PlanetCuriosityFilteringOperation.CanBeSearched:
                    if (empire != null)
                    {
                        excluded = !curiosity.CanBeSearched(empire, null, null);
                    }
                    else
                    {
                        Quest.LogError("[Quests] A FilterPlanetByCuriosity has a filtering operation defined but an invalid EmpireVarName!", new object[0]);
                    }
                    break;
            }
            if (!excluded)
            {
                if (!string.IsNullOrEmpty(filter.DisplayedTypeVarName))
                {
                    QuestVariable questVariableByName = this.GetQuestVariableByName(new StaticString(filter.DisplayedTypeVarName));
                    string displayedType = null;
                    // As in the system variant, the displayed-type variable is resolved again for
                    // each curiosity.
                    if ((questVariableByName != null) && questVariableByName.TryGetValue<string>(out displayedType))
                    {
                        if (curiosity.CuriosityDefinition.DisplayedType != new StaticString(displayedType))
                        {
                            continue;
                        }
                    }
                }
                matchCount++;
            }
        }
        // Example: Max with the default targetCount of 1 accepts a planet with zero or one
        // matching curiosity and rejects one with two.
        switch (filter.CountOperation)
        {
            case QuestFilterPlanetByCuriosity.PlanetCuriosityCountOperation.Max:
                return (matchCount <= targetCount);

            case QuestFilterPlanetByCuriosity.PlanetCuriosityCountOperation.Min:
                return (matchCount >= targetCount);
        }
        throw new NotImplementedException();
    }

    /// <summary>
    /// Resolves the origin from the OriginVarName variable, then passes the candidate, the origin
    /// and the positioning service to filter.Check.
    /// </summary>
    private bool FilterSystemByDistance(QuestFilterSystemByDistance filter, StarSystemNode system)
    {
        if (string.IsNullOrEmpty(filter.OriginVarName))
        {
            // An unset origin name logs a warning and rejects every system.
            Diagnostics.LogWarning("QuestFilterSystemByDistance: OriginVarName is null or empty");
            return false;
        }
        QuestVariable questVariableByName = this.GetQuestVariableByName(new StaticString(filter.OriginVarName));
        if (questVariableByName != null)
        {
            StarSystemNode originSystemNode;
            // The origin may be stored as a StarSystemNode or as a ColonizedStarSystem, whose Node
            // is used. Any other type logs an error and rejects the system.
            if (!questVariableByName.TryGetValue<StarSystemNode>(out originSystemNode))
            {
                ColonizedStarSystem colonizedStarSystem;
                if (!questVariableByName.TryGetValue<ColonizedStarSystem>(out colonizedStarSystem))
                {
                    Diagnostics.LogError("QuestFilterSystemByDistance: Could not retrieve StarSystemNode object");
                    return false;
                }
                originSystemNode = colonizedStarSystem.Node;
            }
            return filter.Check(system, originSystemNode, this.positioningService.Target);
        }
        // A name that resolves to no variable rejects the system without a log.
        return false;
    }
    
    /// <summary>
    /// Reads no quest variables; the filter inspects the design alone.
    /// </summary>
    private bool FilterShipDesignByModule(QuestFilterShipDesignByModule filter, ShipDesign shipDesign)
    {
        return filter.Check(shipDesign);
    }


    /// <summary>
    /// Passes entity1 and the entity held under EntityVarName to filter.Check. A blank name, a
    /// missing variable or a value that is not an IGameEntity all yield false.
    /// </summary>
    private bool FilterDifferentEntity(QuestFilterDifferentEntity filter, IGameEntity entity1)
    {
        if (string.IsNullOrEmpty(filter.EntityVarName))
        {
            Diagnostics.LogWarning("QuestFilterDifferentEntity: EntityVarName is null or empty");
            return false;
        }
        QuestVariable questVariableByName = this.GetQuestVariableByName(new StaticString(filter.EntityVarName));
        if (questVariableByName != null)
        {
            IGameEntity entity2;
            if (!questVariableByName.TryGetValue<IGameEntity>(out entity2))
            {
                Diagnostics.LogError("QuestFilterDifferentEntity: Could not retrieve IGameEntity object");
                return false;
            }
            return filter.Check(entity1, entity2);
        }
        return false;
    }

    /// <summary>
    /// Matches the entity filter's flow for strings: compares string1 with the string held under
    /// StringValueVarName, and a blank name, a missing variable or a non-string value all yield
    /// false.
    /// </summary>
    private bool FilterSameString(QuestFilterByStringValue filter, string string1)
    {
        if (string.IsNullOrEmpty(filter.StringValueVarName))
        {
            Diagnostics.LogWarning("QuestFilterByStringValue: StringValueVarName is null or empty");
            return false;
        }
        QuestVariable questVariableByName = this.GetQuestVariableByName(new StaticString(filter.StringValueVarName));
        if (questVariableByName != null)
        {
            string string2;
            if (!questVariableByName.TryGetValue<string>(out string2))
            {
                Diagnostics.LogError("QuestFilterByStringValue: Could not retrieve string object");
                return false;
            }
            return filter.Check(string1, string2);
        }
        return false;
    }

    /// <summary>
    /// Sorters report failure as null, not as the unsorted input, so callers must test for null
    /// before enumerating the result.
    /// </summary>
    private IEnumerable<Constellation> SortConstellationByDistance(QuestSorterConstellationByDistance sorter, IEnumerable<Constellation> constellations)
    {
        if (string.IsNullOrEmpty(sorter.OriginVarName))
        {
            Diagnostics.LogError("QuestSorterConstellationByDistance: OriginVarName is null or empty");
            return null;
        }
        QuestVariable questVariableByName = this.GetQuestVariableByName(new StaticString(sorter.OriginVarName));
        if (questVariableByName != null)
        {
            Constellation constellation;
            // Resolves the origin in this order: a Constellation directly, else a GameNode's
            // Constellation, else a ColonizedStarSystem node's Constellation. The first type that
            // matches wins.
            if (!questVariableByName.TryGetValue<Constellation>(out constellation))
            {
                GameNode gameNode;
                if (!questVariableByName.TryGetValue<GameNode>(out gameNode))
                {
                    ColonizedStarSystem colonizedStarSystem;
                    if (!questVariableByName.TryGetValue<ColonizedStarSystem>(out colonizedStarSystem))
                    {
                        Diagnostics.LogError("QuestSorterConstellationByDistance: Could not retrieve constellation object");
                        return null;
                    }
                    constellation = colonizedStarSystem.Node.Constellation;
                }
                else
                {
                    constellation = gameNode.Constellation;
                }
            }
            return sorter.Check(constellations, constellation);
        }
        return null;
    }

    /// <summary>
    /// Follows the same null-on-failure rule. The origin is any GameNode, or the Node of a
    /// ColonizedStarSystem, and sorter.Check does the ordering with the positioning service.
    /// </summary>
    private IEnumerable<StarSystemNode> SortSystemByDistance(QuestSorterSystemByDistance sorter, IEnumerable<StarSystemNode> systems)
    {
        if (string.IsNullOrEmpty(sorter.OriginVarName))
        {
            Diagnostics.LogError("QuestSorterSystemByDistance: OriginVarName is null or empty");
            return null;
        }
        QuestVariable questVariableByName = this.GetQuestVariableByName(new StaticString(sorter.OriginVarName));
        if (questVariableByName != null)
        {
            GameNode node;
            if (!questVariableByName.TryGetValue<GameNode>(out node))
            {
                ColonizedStarSystem colonizedStarSystem;
                if (!questVariableByName.TryGetValue<ColonizedStarSystem>(out colonizedStarSystem))
                {
                    Diagnostics.LogError("QuestSorterSystemByDistance: Could not retrieve StarSystemNode object");
                    return null;
                }
                node = colonizedStarSystem.Node;
            }
            return sorter.Check(systems, node, this.positioningService.Target);
        }
        return null;
    }

    /// <summary>
    /// Delegates entirely; the sorter object holds all the ordering logic.
    /// </summary>
    private IEnumerable<StarSystemNode> SortSystemByQuestNodeRank(QuestSorterSystemByQuestNodeRank sorter, IEnumerable<StarSystemNode> systems)
    {
        return sorter.Sort(systems);
    }

    /// <summary>
    /// Delegates to the sorter, which decides which planets sharing a system are dropped.
    /// </summary>
    private IEnumerable<Planet> SortRemovePlanetsOfSameSystem(QuestSorterRemovePlanetsOfSameSystem sorter, IEnumerable<Planet> planets)
    {
        return sorter.Sort(planets);
    }

    /// <summary>
    /// Creates, applies and registers the effect named effectName under guid. A guid already in
    /// questEffects logs an error and keeps the existing effect, and an unknown name logs an error
    /// and adds nothing.
    /// </summary>
    public void AddEffect(GameEntityGUID guid, ulong questInstanceID, StaticString effectName, QuestEffectContext context)
    {
        QuestEffect effect = this.GetEffect(guid);
        if (effect != null)
        {
            Quest.LogError("[Quests] Cannot add quest effect {0}, effect already exists!", new object[] { effectName });
        }
        else
        {
            IDatabase<QuestEffectDefinition> database = Databases.GetDatabase<QuestEffectDefinition>(false);
            QuestEffectDefinition effectDefinition = null;
            if (database.TryGetValue(effectName, out effectDefinition))
            {
                effect = new QuestEffect(guid, questInstanceID, effectDefinition, context);
                // The effect is stored before it is applied, registered and announced, so
                // GetEffect(guid) finds it during those steps.
                this.questEffects.Add(guid, effect);
                effect.ApplyEffect();
                IGameEntityRepositoryService service = Services.GetService<IGameEntityRepositoryService>();
                service.Register(effect);
                this.NotifyEffectsChange();
                // Runs after the change event and records AffectedEmpireIndex only for a
                // population effect aimed at a single empire.
                this.NotifyPopulationEffectStartIFN(effect);
            }
            else
            {
                Quest.LogError("[Quests] Cannot add quest effect {0}, no QuestEffectDefinition with this name in the database!", new object[] { effectName });
            }
        }
    }

    /// <summary>
    /// Reverses AddEffect. It unapplies the effect and notifies the empire through OnEffectRemoved
    /// while AffectedEmpireIndex is still on the effect. It then removes and unregisters the effect
    /// and raises the change event. An unknown guid does nothing and raises no event.
    /// </summary>
    public void RemoveEffect(GameEntityGUID guid)
    {
        QuestEffect effect = this.GetEffect(guid);
        if (effect != null)
        {
            effect.RemoveEffect();
            this.OnEffectRemoved(effect);
            this.questEffects.Remove(guid);
            IGameEntityRepositoryService service = Services.GetService<IGameEntityRepositoryService>();
            service.Unregister(effect);
            this.NotifyEffectsChange();
        }
    }

    /// <summary>
    /// Returns null rather than throwing for a guid with no active effect.
    /// </summary>
    public QuestEffect GetEffect(GameEntityGUID guid)
    {
        if (this.questEffects.ContainsKey(guid))
        {
            return this.questEffects[guid];
        }
        return null;
    }

    /// <summary>
    /// Raises QuestEffectsChanged with empty EventArgs; with no subscribers, nothing is called.
    /// </summary>
    public void NotifyEffectsChange()
    {
        if (this.QuestEffectsChanged != null)
        {
            this.QuestEffectsChanged(this, new EventArgs());
        }
    }

    /// <summary>
    /// Removes every effect whose QuestInstanceID matches. Keys are gathered during the loop and
    /// deleted after it, because removing from a Dictionary while enumerating it throws
    /// InvalidOperationException.
    /// </summary>
    public void RemoveEffectsOfQuest(ulong questInstanceID)
    {
        List<ulong> keysToRemove = new List<ulong>();
        foreach (KeyValuePair<ulong, QuestEffect> pair in this.questEffects)
        {
            if (pair.Value.QuestInstanceID == questInstanceID)
            {
                keysToRemove.Add(pair.Key);
                QuestEffect questEffect = pair.Value;
                global::Game.AssertNotNull<QuestEffect>(questEffect);
                questEffect.RemoveEffect();
                this.OnEffectRemoved(questEffect);
            }
        }
        // The change event fires only when at least one effect matched; a quest with no effects
        // raises nothing.
        if (keysToRemove.Count > 0)
        {
            for (int i = 0; i < keysToRemove.Count; i++)
            {
                this.questEffects.Remove(keysToRemove[i]);
            }
            this.NotifyEffectsChange();
        }
    }

    /// <summary>
    /// Expires effects whose RemainingTurns is zero or below. They are collected first, for the
    /// same enumeration reason as in RemoveEffectsOfQuest. Each is then unapplied, reported to its
    /// empire, removed, unregistered and announced with an EventQuestEffectFinished.
    /// </summary>
    private void UpdateQuestEffects()
    {
        List<QuestEffect> expiredEffects = new List<QuestEffect>();
        foreach (QuestEffect effect in this.questEffects.Values)
        {
            if (effect.RemainingTurns <= 0)
            {
                expiredEffects.Add(effect);
            }
        }
        for (int i = 0; i < expiredEffects.Count; i++)
        {
            QuestEffect expiredEffect = expiredEffects[i];
            expiredEffect.RemoveEffect();
            this.OnEffectRemoved(expiredEffect);
            this.questEffects.Remove(expiredEffect.GUID);
            Services.GetService<IGameEntityRepositoryService>().Unregister(expiredEffect);
            IEventService service = Services.GetService<IEventService>();
            service.Notify(new EventQuestEffectFinished(expiredEffect));
        }
        // Raised once after the loop, including when no effect expired.
        this.NotifyEffectsChange();
    }

    /// <summary>
    /// Each early return leaves AffectedEmpireIndex as it was, and OnEffectRemoved later relies on
    /// that index to decide whether to notify an agency.
    /// </summary>
    private void NotifyPopulationEffectStartIFN(QuestEffect effect)
    {
        QuestEffectContextEntities entities = effect.Context as QuestEffectContextEntities;
        if (entities == null)
        {
            return;
        }
        QuestEffectAddDescriptorsDefinition effectDefinition = effect.EffectDefinition as QuestEffectAddDescriptorsDefinition;
        if (effectDefinition == null)
        {
            return;
        }
        // Exactly one target GUID is required; a context naming two entities, or none, is not
        // tracked as a population effect.
        if ((entities.EntityGUIDs == null) || (entities.EntityGUIDs.Length != 1))
        {
            return;
        }
        IGameEntityRepositoryService service = Services.GetService<IGameEntityRepositoryService>();
        global::Game.AssertNotNull<IGameEntityRepositoryService>(service);
        Empire empire = null;
        // The single GUID must resolve to an Empire in the entity repository; other entity kinds
        // stop here.
        if (!service.TryGetValue<Empire>(entities.EntityGUIDs[0], out empire))
        {
            return;
        }
        if (!effectDefinition.AffectsPopulation())
        {
            return;
        }
        DepartmentOfTheInterior agency = empire.GetAgency<DepartmentOfTheInterior>();
        if (agency == null)
        {
            return;
        }
        // Stored so that OnEffectRemoved can find the same empire by index when the effect ends.
        effect.AffectedEmpireIndex = empire.Index;
        agency.NotifyQuestPopulationEffectStarted(effect);
    }

    private void OnEffectRemoved(QuestEffect effect)
    {
        // Example: with 8 empires, only indices 0 to 7 reach the agency, and a negative index or
        // one of 8 or more is ignored.
        if ((effect.AffectedEmpireIndex >= 0) && (effect.AffectedEmpireIndex < this.Game.Empires.Length))
        {
            Empire empire = this.Game.Empires[effect.AffectedEmpireIndex];
            DepartmentOfTheInterior agency = empire.GetAgency<DepartmentOfTheInterior>();
            global::Game.AssertNotNull<DepartmentOfTheInterior>(agency);
            agency.NotifyQuestPopulationEffectStopped(effect);
        }
    }

    /// <summary>
    /// Round-trips quest variables through an in-memory XmlSerializer. Each case writes a Name and
    /// a value, rewinds the stream, reads them into a fresh QuestVariable, then compares where a
    /// check follows.
    /// </summary>
    [UnitTestMethod("Game/Quests", (TestMethodAttribute.Scope)3)]
    public static void UnitTest_VariableSerialization()
    {
        QuestVariable questVariable = new QuestVariable("testInt", 3);
        QuestVariable target = new QuestVariable();
        IQuestManagementService service = Services.GetService<IQuestManagementService>();
        using (MemoryStream stream = new MemoryStream())
        {
            using (Serializer serializer = new XmlSerializer(stream, Serializer.SerializationMode.Write, new XmlSerializer.Settings("Root", false, false)))
            {
                questVariable.Name = serializer.SerializeElement<string>("Name", questVariable.Name);
                questVariable.Object = service.SerializeVariable(serializer, null, questVariable.Object);
            }
            // Rewinding is required; reading from the end of the stream would find no elements.
            stream.Seek(0L, SeekOrigin.Begin);
            using (Serializer serializer2 = new XmlSerializer(stream, Serializer.SerializationMode.Read, new XmlSerializer.Settings("Root", false, false)))
            {
                target.Name = serializer2.SerializeElement<string>("Name", target.Name);
                target.Object = service.SerializeVariable(serializer2, null, target.Object);
            }
        }
        bool namesMatch = questVariable.Name == target.Name;
        // Compares by unboxing both values to int, so the value read back must be a boxed int.
        bool valuesMatch = (int)questVariable.Object == (int)target.Object;
        if (!namesMatch || !valuesMatch)
        {
            Assert.Fail(string.Empty, new object[0]);
        }
        QuestVariable variable3 = new QuestVariable("testNull", null);
        QuestVariable variable4 = new QuestVariable();
        IQuestManagementService service2 = Services.GetService<IQuestManagementService>();
        using (MemoryStream stream2 = new MemoryStream())
        {
            using (Serializer serializer3 = new XmlSerializer(stream2, Serializer.SerializationMode.Write, new XmlSerializer.Settings("Root", false, false)))
            {
                variable3.Name = serializer3.SerializeElement<string>("Name", variable3.Name);
                variable3.Object = service2.SerializeVariable(serializer3, null, variable3.Object);
            }
            stream2.Seek(0L, SeekOrigin.Begin);
            using (Serializer serializer4 = new XmlSerializer(stream2, Serializer.SerializationMode.Read, new XmlSerializer.Settings("Root", false, false)))
            {
                variable4.Name = serializer4.SerializeElement<string>("Name", variable4.Name);
                variable4.Object = service2.SerializeVariable(serializer4, null, variable4.Object);
            }
        }
        bool nullCaseNamesMatch = variable3.Name == variable4.Name;
        // The == operator on object is reference equality, and it holds here because both values
        // are null.
        bool nullCaseValuesMatch = variable3.Object == variable4.Object;
        if (!nullCaseNamesMatch || !nullCaseValuesMatch)
        {
            Assert.Fail(string.Empty, new object[0]);
        }
        List<int> list = new List<int>();
        list.Add(1);
        list.Add(2);
        list.Add(3);
        // The list and droppable cases round-trip through the same write, rewind and read steps as
        // the scalar cases.
        QuestVariable variable5 = new QuestVariable("testInt", list);
        QuestVariable variable6 = new QuestVariable();
        IQuestManagementService service3 = Services.GetService<IQuestManagementService>();
        using (MemoryStream stream3 = new MemoryStream())
        {
            using (Serializer serializer5 = new XmlSerializer(stream3, Serializer.SerializationMode.Write, new XmlSerializer.Settings("Root", false, false)))
            {
                variable5.Name = serializer5.SerializeElement<string>("Name", variable5.Name);
                variable5.Object = service3.SerializeVariable(serializer5, null, variable5.Object);
            }
            stream3.Seek(0L, SeekOrigin.Begin);
            using (Serializer serializer6 = new XmlSerializer(stream3, Serializer.SerializationMode.Read, new XmlSerializer.Settings("Root", false, false)))
            {
                variable6.Name = serializer6.SerializeElement<string>("Name", variable6.Name);
                variable6.Object = service3.SerializeVariable(serializer6, null, variable6.Object);
            }
        }
        // Mixes a DroppableResource of 100 with a default DroppableInteger in one sequence.
        List<IDroppable> sequence = new List<IDroppable>();
        sequence.Add(new DroppableResource(new StaticString("EmpireMoney"), 100));
        sequence.Add(new DroppableInteger());
        QuestVariable variable7 = new QuestVariable("testInt", sequence);
        QuestVariable variable8 = new QuestVariable();
        IQuestManagementService service4 = Services.GetService<IQuestManagementService>();
        using (MemoryStream stream4 = new MemoryStream())
        {
            using (Serializer serializer7 = new XmlSerializer(stream4, Serializer.SerializationMode.Write, new XmlSerializer.Settings("Root", false, false)))
            {
                variable7.Name = serializer7.SerializeElement<string>("Name", variable7.Name);
                variable7.Object = service4.SerializeVariable(serializer7, null, variable7.Object);
            }
            stream4.Seek(0L, SeekOrigin.Begin);
            using (Serializer serializer8 = new XmlSerializer(stream4, Serializer.SerializationMode.Read, new XmlSerializer.Settings("Root", false, false)))
            {
                variable8.Name = serializer8.SerializeElement<string>("Name", variable8.Name);
                variable8.Object = service4.SerializeVariable(serializer8, null, variable8.Object);
            }
        }
    }

    /// <summary>
    /// Needs a running game with at least two empires, because it indexes Empires[0] and
    /// Empires[1]. It expects null, an int and a string to differ from everything. An array and a
    /// List holding the same two empires must compare equal to each other and to a second such
    /// array.
    /// </summary>
    [UnitTestMethod("Game/Quests", (TestMethodAttribute.Scope)3)]
    public static void UnitTest_VariableComparison()
    {
        IGameService service = Services.GetService<IGameService>();
        Game game = service.Game as Game;
        List<Empire> list = new List<Empire>();
        list.Add(game.Empires[0]);
        list.Add(game.Empires[1]);
        QuestVariable variable = new QuestVariable("chien", null);
        QuestVariable variable2 = new QuestVariable("chat", 2);
        QuestVariable variable3 = new QuestVariable("poule", "bonjour");
        QuestVariable variable4 = new QuestVariable("mocassin", new Empire[] { game.Empires[0], game.Empires[1] });
        QuestVariable variable5 = new QuestVariable("marcassin", list);
        QuestVariable variable6 = new QuestVariable("mocassin en marcassin", new Empire[] { game.Empires[0], game.Empires[1] });
        if (variable.HasSameValue(variable2) || variable.HasSameValue(variable3) || variable.HasSameValue(variable4) || variable.HasSameValue(variable5) || variable.HasSameValue(variable6))
        {
            Assert.Fail(string.Empty, new object[0]);
        }
        if (variable2.HasSameValue(variable3) || variable2.HasSameValue(variable4) || variable2.HasSameValue(variable5) || variable2.HasSameValue(variable6))
        {
            Assert.Fail(string.Empty, new object[0]);
        }
        if (variable3.HasSameValue(variable4) || variable3.HasSameValue(variable5) || variable3.HasSameValue(variable6))
        {
            Assert.Fail(string.Empty, new object[0]);
        }
        // HasSameValue is expected to ignore both the variable name and the container type.
        if (!variable4.HasSameValue(variable5) || !variable4.HasSameValue(variable6))
        {
            Assert.Fail(string.Empty, new object[0]);
        }
        if (!variable5.HasSameValue(variable6))
        {
            Assert.Fail(string.Empty, new object[0]);
        }
    }

    /// <summary>
    /// Each Serialize* helper makes one SerializeElement call under the element name "Value". As
    /// the round-trip tests rely on, that call writes source in Write mode and returns the value
    /// read in Read mode, and the helper returns it.
    /// </summary>
    private object SerializeNullValue(IElementsSerializer serializer, IVersionProvider provider, object source)
    {
        source = serializer.SerializeElement<QuestVariable.NullValue>("Value", (QuestVariable.NullValue)source);
        return source;
    }

    private object SerializeInt(IElementsSerializer serializer, IVersionProvider provider, object source)
    {
        source = serializer.SerializeElement<int>("Value", (int)source);
        return source;
    }

    private object SerializeFloat(IElementsSerializer serializer, IVersionProvider provider, object source)
    {
        source = serializer.SerializeElement<float>("Value", (float)source);
        return source;
    }

    private object SerializeBool(IElementsSerializer serializer, IVersionProvider provider, object source)
    {
        source = serializer.SerializeElement<bool>("Value", (bool)source);
        return source;
    }

    private object SerializeULong(IElementsSerializer serializer, IVersionProvider provider, object source)
    {
        source = serializer.SerializeElement<ulong>("Value", (ulong)source);
        return source;
    }

    private object SerializeString(IElementsSerializer serializer, IVersionProvider provider, object source)
    {
        // The as cast yields null for a non-string source instead of throwing, unlike the
        // value-type casts above.
        source = serializer.SerializeElement<string>("Value", source as string);
        return source;
    }

    private object SerializeStaticString(IElementsSerializer serializer, IVersionProvider provider, object source)
    {
        source = serializer.SerializeElement<StaticString>("Value", source as StaticString);
        return source;
    }

    private object SerializeSerializable(IElementsSerializer serializer, IVersionProvider provider, object source)
    {
        // Passes SerializationOption.SerializeType, which no other helper here does, because the
        // concrete type behind ISerializable varies.
        source = serializer.SerializeElement<ISerializable>("Value", source as ISerializable, SerializationOption.SerializeType);
        return source;
    }

    private object SerializeGUID(IElementsSerializer serializer, IVersionProvider provider, object source)
    {
        source = serializer.SerializeElement<GameEntityGUID>("Value", (GameEntityGUID)source);
        return source;
    }

    /// <summary>
    /// Writes and reads nothing: in both modes it returns this game's current Galaxy, so the value
    /// is taken from the live game rather than from the stream.
    /// </summary>
    private object SerializeGalaxy(IElementsSerializer serializer, IVersionProvider provider, object source)
    {
        source = this.Game.Galaxy;
        return source;
    }

    /// <summary>
    /// In Write mode it stores Count, then writes each item through the quest management service's
    /// SerializeVariable. In Read mode it reads Count and then that many items. Example: [1, 2, 3]
    /// writes Count 3 and three values, and reads back a List&lt;object&gt; holding 1, 2 and 3, so
    /// the original collection type is not kept.
    /// </summary>
    private object SerializeEnumerable(IElementsSerializer serializer, IVersionProvider provider, object source)
    {
        IEnumerable enumerable = source as IEnumerable;
        if (serializer.Mode == Serializer.SerializationMode.Write)
        {
            int count = 0;
            // Counting walks the sequence separately from the write loop, so the source is
            // enumerated twice.
            IEnumerator enumerator = enumerable.GetEnumerator();
            while (enumerator.MoveNext())
            {
                count++;
            }
            serializer.SerializeElement<int>("Count", count);
            foreach (object item in enumerable)
            {
                this.questManagementService.Target.SerializeVariable(serializer, provider, item);
            }
        }
        else
        {
            int count = 0;
            count = serializer.SerializeElement<int>("Count", count);
            List<object> items = new List<object>();
            for (int i = 0; i < count; i++)
            {
                object item = null;
                item = this.questManagementService.Target.SerializeVariable(serializer, provider, item);
                items.Add(item);
            }
            source = items;
        }
        return source;
    }

    /// <summary>
    /// These auto-properties have private setters, so only members of this class assign them.
    /// </summary>
    public IDatabase<Droplist> Droplists { get; private set; }

    public LesserEmpire LesserEmpire { get; private set; }

    public PirateEmpire PirateEmpire { get; private set; }

    public IDatabase<QuestDefinition> QuestDefinitions { get; private set; }

    public IDatabase<TutorialDefinition> TutorialDefinitions { get; private set; }
}
