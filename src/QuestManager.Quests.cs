using Amplitude;
using Amplitude.Serialization;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The quests of the game's empires and the effects that they put on the game. At the beginning of
/// each turn, a quest starts for each major empire for which its definition's trigger holds, once;
/// each of its steps lasts the turns that its definition gives, starting its effect, if any, on the
/// entity that a variable of the quest holds and its objective set; a step with a choice waits for
/// the player to prepare, then validate, an item of it. The end of its last step completes it with
/// its reward. The effects count down as each turn ends, and end when no turn remains. Each quest is
/// written in its empire's journal as it starts and moves on. An empire may ask a minor faction for
/// the first of the minor faction quests that it has not had.
/// </summary>
public partial class QuestManager : IGameStateUpdatable<GameServerState_Turn_Main>, IGameStateUpdatable<GameServerState_Turn_Finished>
{
    /// <summary>The variable of each quest that holds its empire.</summary>
    public const string EmpireVarName = "Empire";

    /// <summary>The variable of a minor faction's quest that holds the minor empire.</summary>
    public const string MinorEmpireVarName = "MinorEmpire";

    /// <summary>The types of the values that quest variables save: the first that a value is of tells how.</summary>
    private static readonly Type[] VariableTypes = new Type[] { typeof(int), typeof(float), typeof(bool), typeof(ulong), typeof(string), typeof(StaticString), typeof(GameEntityGUID), typeof(Galaxy), typeof(IGameEntity), typeof(ISerializable), typeof(IEnumerable) };

    private readonly Dictionary<ulong, Quest> quests = new Dictionary<ulong, Quest>();
    private Dictionary<ulong, QuestEffect> questEffects = new Dictionary<ulong, QuestEffect>();
    private Amplitude.WeakReference<IPositioningService> positioningService;
    private Amplitude.WeakReference<IQuestManagementService> questManagementService;

    /// <summary>The quest whose variables the filters read.</summary>
    private Quest processedQuest;

    public IEnumerable<QuestEffect> QuestEffects
    {
        get
        {
            return this.questEffects.Values;
        }
    }

    public override IEnumerator Ignite(IServiceContainer serviceContainer)
    {
        yield return base.Ignite(serviceContainer);
        this.QuestDefinitions = Databases.GetDatabase<QuestDefinition>(false);
        this.Droplists = Databases.GetDatabase<Droplist>(false);
        this.TutorialDefinitions = Databases.GetDatabase<TutorialDefinition>(false);
    }

    public override IEnumerator BindServices(IServiceContainer serviceContainer)
    {
        yield return base.BindServices(serviceContainer);
        serviceContainer.AddService<IQuestManagementService>(this);
        serviceContainer.AddService<IQuestRepositoryService>(this);
        this.questManagementService = Services.GetServiceWeakRef<IQuestManagementService>();
    }

    public override IEnumerator LoadGame(Game game)
    {
        yield return base.LoadGame(game);
        this.positioningService = Services.GetServiceWeakRef<IPositioningService>();
    }

    public override void UnbindServices(IServiceContainer serviceContainer)
    {
        serviceContainer.RemoveService<IQuestRepositoryService>();
        serviceContainer.RemoveService<IQuestManagementService>();
        base.UnbindServices(serviceContainer);
    }

    public void Register(Quest quest)
    {
        this.quests.Add(quest.GUID, quest);
    }

    public void Unregister(Quest quest)
    {
        this.quests.Remove(quest.GUID);
    }

    public IEnumerator<Quest> GetEnumerator()
    {
        return this.quests.Values.GetEnumerator();
    }

    IEnumerator<KeyValuePair<ulong, Quest>> IEnumerable<KeyValuePair<ulong, Quest>>.GetEnumerator()
    {
        return this.quests.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    /// <summary>The empire's narrative events under way.</summary>
    public IEnumerable<Quest> GetCurrentEvents(int empireIndex)
    {
        return this.quests.Values.Where(quest => quest.EmpireIndex == empireIndex && quest.QuestState == QuestState.InProgress && quest.QuestDefinition.Category == QuestDefinition.CategoryNarrativeEvent);
    }

    public void UpdateGameState(GameServerState_Turn_Main gameState)
    {
        gameState.RegisterStep("UpdateQuests", this.UpdateQuests);
    }

    public void UpdateGameState(GameServerState_Turn_Finished gameState)
    {
        gameState.RegisterStep("UpdateQuestEffects", this.CountQuestEffectsDown);
    }

    /// <summary>
    /// The value is written after its type, which tells, when it is read, how to read it back (into
    /// a value of that type, when it is one). A collection is read back as a list.
    /// </summary>
    public object SerializeVariable(IElementsSerializer serializer, IVersionProvider versionProvider, object source)
    {
        Type sourceType = source == null ? null : Array.Find(QuestManager.VariableTypes, variableType => variableType.IsInstanceOfType(source)) ?? source.GetType();
        string type = serializer.SerializeElement<string>("Type", sourceType == null ? "Null" : sourceType.Name);
        switch (type)
        {
            case "Null":
                return this.SerializeNullValue(serializer, versionProvider, source);
            case "Int32":
                return this.SerializeInt(serializer, versionProvider, source ?? 0);
            case "Single":
                return this.SerializeFloat(serializer, versionProvider, source ?? 0f);
            case "Boolean":
                return this.SerializeBool(serializer, versionProvider, source ?? false);
            case "UInt64":
                return this.SerializeULong(serializer, versionProvider, source ?? 0UL);
            case "String":
                return this.SerializeString(serializer, versionProvider, source);
            case "StaticString":
                return this.SerializeStaticString(serializer, versionProvider, source);
            case "GameEntityGUID":
                return this.SerializeGUID(serializer, versionProvider, source ?? GameEntityGUID.Zero);
            case "Galaxy":
                return this.SerializeGalaxy(serializer, versionProvider, source);
            case "IGameEntity":
                return this.SerializeGameEntity(serializer, versionProvider, source);
            case "ISerializable":
                return this.SerializeSerializable(serializer, versionProvider, source);
            case "IEnumerable":
                return this.SerializeEnumerable(serializer, versionProvider, source);
        }
        Quest.LogError("[Quests] Cannot serialize a quest variable of type {0}!", new object[] { type });
        return source;
    }

    /// <summary>The effects are registered again as entities of the game once read.</summary>
    public override void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider)
    {
        base.SerializeElements(serializer, versionProvider);
        List<Quest> quests = serializer.SerializeElement<Quest>("Quests", this.quests.Values.ToList(), "Quest");
        List<QuestEffect> effects = serializer.SerializeElement<QuestEffect>("QuestEffects", this.questEffects.Values.ToList(), "QuestEffect");
        if (serializer.Mode == Serializer.SerializationMode.Read)
        {
            this.quests.Clear();
            foreach (Quest quest in quests)
            {
                this.Register(quest);
            }
            this.questEffects = effects.ToDictionary(effect => (ulong)effect.GUID);
            IGameEntityRepositoryService service = Services.GetService<IGameEntityRepositoryService>();
            foreach (QuestEffect effect in effects)
            {
                service.Register(effect);
            }
        }
    }

    /// <summary>An entity of the game (such as an empire) is saved as its id, and read back as the entity of that id.</summary>
    private object SerializeGameEntity(IElementsSerializer serializer, IVersionProvider provider, object source)
    {
        ulong guid = serializer.SerializeElement<ulong>("Value", source != null ? (ulong)((IGameEntity)source).GUID : 0UL);
        IGameEntity entity;
        Services.GetService<IGameEntityRepositoryService>().TryGetValue((GameEntityGUID)guid, out entity);
        return entity;
    }

    private QuestVariable GetQuestVariableByName(StaticString name)
    {
        if (this.processedQuest == null)
        {
            return null;
        }
        return this.processedQuest.Variables.FirstOrDefault(variable => variable.Name == (string)name);
    }

    /// <summary>
    /// The quests under way go on first, then the quests that no empire has had start for those
    /// whose trigger holds.
    /// </summary>
    private IEnumerator UpdateQuests(string context, string name)
    {
        foreach (Quest quest in this.quests.Values.Where(quest => quest.QuestState == QuestState.InProgress && !quest.IsInChoice()).ToArray())
        {
            QuestStepDefinition stepDefinition = quest.QuestDefinition.Steps[quest.Steps.Count - 1];
            if (this.Game.Turn - quest.GetCurrentStep().BeginTurn >= stepDefinition.Turns)
            {
                if (quest.Steps.Count < quest.QuestDefinition.Steps.Length)
                {
                    this.BeginStep(quest);
                }
                else
                {
                    this.CompleteQuest(quest);
                }
            }
        }
        foreach (MajorEmpire empire in this.Game.EnumerableMajorEmpires)
        {
            foreach (QuestDefinition questDefinition in this.QuestDefinitions)
            {
                if (!this.quests.Values.Any(quest => quest.EmpireIndex == empire.Index && quest.QuestDefinition == questDefinition) && questDefinition.Trigger != null && questDefinition.Trigger.Check(new PrerequisiteContext(empire.SimulationObject)))
                {
                    this.StartQuest(questDefinition, empire);
                }
            }
        }
        yield break;
    }

    /// <summary>The first minor faction quest that the empire has not had, if any.</summary>
    public QuestDefinition FindMinorFactionQuestDefinition(int empireIndex)
    {
        return this.QuestDefinitions.FirstOrDefault(questDefinition => questDefinition.Category == QuestDefinition.CategoryMinorFaction && !this.quests.Values.Any(quest => quest.EmpireIndex == empireIndex && quest.QuestDefinition == questDefinition));
    }

    public bool Execute(OrderCheckIfMinorQuestAvailable order)
    {
        order.QuestAvailable = this.FindMinorFactionQuestDefinition(order.EmpireIndex) != null;
        return true;
    }

    public void StartMinorFactionQuest(Empire empire, MinorEmpire minorEmpire)
    {
        this.StartQuest(this.FindMinorFactionQuestDefinition(empire.Index), empire, new QuestVariable(QuestManager.MinorEmpireVarName, minorEmpire));
    }

    private void StartQuest(QuestDefinition questDefinition, Empire empire, params QuestVariable[] variables)
    {
        IGameEntityRepositoryService service = Services.GetService<IGameEntityRepositoryService>();
        Quest quest = new Quest(service.GenerateGUID(), questDefinition, empire.Index);
        quest.Variables.Add(new QuestVariable(QuestManager.EmpireVarName, empire));
        quest.Variables.AddRange(variables);
        this.Register(quest);
        this.BeginStep(quest);
        Services.GetService<IEventService>().Notify(new EventQuestBegun(empire, quest));
    }

    private void BeginStep(Quest quest)
    {
        QuestStepDefinition stepDefinition = quest.QuestDefinition.Steps[quest.Steps.Count];
        QuestStep step = new QuestStep(stepDefinition.Name, this.Game.Turn);
        step.Load(stepDefinition);
        quest.Steps.Add(step);
        if (stepDefinition.Choice == null)
        {
            this.StartObjectiveSet(quest, step.GetOwnObjectiveSet());
        }
        else
        {
            // A choice with one available item is forced: it is made at once.
            PrerequisiteContext context = new PrerequisiteContext(this.Game.Empires[quest.EmpireIndex].SimulationObject);
            step.ChoicesAvailability = stepDefinition.Choice.ChoiceItems.Select(item => item.Condition == null || item.Condition.Check(context)).ToArray();
            if (step.AvailableChoiceCount == 1)
            {
                step.ForcedChoice = true;
                this.ChooseObjectiveSet(quest, stepDefinition.Choice.ChoiceItems[Array.IndexOf(step.ChoicesAvailability, true)].ObjectiveSetIndex);
            }
        }
        if (!string.IsNullOrEmpty(stepDefinition.Effect))
        {
            this.processedQuest = quest;
            IGameEntity target;
            this.GetQuestVariableByName(stepDefinition.EffectTargetVarName).TryGetValue<IGameEntity>(out target);
            this.processedQuest = null;
            IGameEntityRepositoryService service = Services.GetService<IGameEntityRepositoryService>();
            this.AddEffect(service.GenerateGUID(), quest.GUID, stepDefinition.Effect, new QuestEffectContextEntities(new GameEntityGUID[] { target.GUID }));
        }
        this.WriteJournal(quest);
    }

    /// <summary>The player picks an available item of the current step's choice, to be validated.</summary>
    public bool Execute(OrderPrepareQuestChoice order)
    {
        Quest quest;
        if (!this.quests.TryGetValue(order.QuestGUID, out quest) || !quest.IsWaitingForUserChoice() || quest.GetCurrentStep().Name != order.StepName)
        {
            return false;
        }
        QuestStepChoiceItemDefinition[] items = quest.QuestDefinition.GetStepDefinitionByName(order.StepName).Choice.ChoiceItems;
        int itemIndex = Array.FindIndex(items, item => item.ObjectiveSetIndex == order.ObjectiveSetIndex);
        if (itemIndex < 0 || !quest.GetCurrentStep().ChoicesAvailability[itemIndex])
        {
            return false;
        }
        quest.GetCurrentStep().PreparedObjectiveSetIndex = order.ObjectiveSetIndex;
        return true;
    }

    /// <summary>The prepared item becomes the step's choice, and its objective set starts.</summary>
    public bool Execute(OrderValidateQuestChoice order)
    {
        Quest quest;
        if (!this.quests.TryGetValue(order.QuestGUID, out quest) || !quest.IsWaitingForUserChoice() || quest.GetCurrentStep().Name != order.StepName || quest.GetCurrentStep().PreparedObjectiveSetIndex < 0)
        {
            return false;
        }
        this.ChooseObjectiveSet(quest, quest.GetCurrentStep().PreparedObjectiveSetIndex);
        return true;
    }

    private void ChooseObjectiveSet(Quest quest, int objectiveSetIndex)
    {
        quest.GetCurrentStep().ChosenObjectiveSetIndex = objectiveSetIndex;
        this.StartObjectiveSet(quest, quest.GetCurrentStep().GetOwnObjectiveSet());
        this.WriteJournal(quest);
    }

    private void WriteJournal(Quest quest)
    {
        quest.NotifyLogChanged();
        this.Game.Empires[quest.EmpireIndex].GetAgency<DepartmentOfInternalAffairs>().QuestJournal.Write(quest);
    }

    private void StartObjectiveSet(Quest quest, QuestObjectiveSet objectiveSet)
    {
        this.Drop(quest, objectiveSet.Definition.Reward);
    }

    private void Drop(Quest quest, string droplistName)
    {
        Droplist droplist;
        if (!string.IsNullOrEmpty(droplistName) && this.Droplists.TryGetValue(droplistName, out droplist))
        {
            foreach (DroppableResource droppable in droplist.Droppables)
            {
                droppable.Drop(this.Game.Empires[quest.EmpireIndex]);
            }
        }
    }

    private void CompleteQuest(Quest quest)
    {
        quest.QuestState = QuestState.Completed;
        this.Drop(quest, quest.QuestDefinition.Reward);
        this.WriteJournal(quest);
        Services.GetService<IEventService>().Notify(new EventQuestCompleted(this.Game.Empires[quest.EmpireIndex], quest));
    }

    private IEnumerator CountQuestEffectsDown(string context, string name)
    {
        foreach (QuestEffect effect in this.questEffects.Values)
        {
            effect.RemainingTurns--;
        }
        this.UpdateQuestEffects();
        yield break;
    }
}
