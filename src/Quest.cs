using System.Collections.Generic;
using System.Linq;
using Amplitude;
using Amplitude.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// A quest of an empire, from its quest definition: the steps that it has begun, the last being the
/// current one, its variables and its state. It is saved with the quest manager. It tells when its
/// log (its steps and their choices) moves on; its ongoing actions are the effects that it put on
/// the game.
/// </summary>
public class Quest : ISerializable {
	public Quest(GameEntityGUID guid, QuestDefinition questDefinition, int empireIndex) : this() {
		this.GUID = guid;
		this.QuestDefinition = questDefinition;
		this.EmpireIndex = empireIndex;
	}

	private Quest() {
		this.Steps = new List<QuestStep>();
		this.Variables = new List<QuestVariable>();
	}

	public event System.Action<Quest> LogChanged;

	public GameEntityGUID GUID { get; private set; }

	public QuestDefinition QuestDefinition { get; private set; }

	public int EmpireIndex { get; private set; }

	public string Category {
		get { return this.QuestDefinition.Category; }
	}

	public QuestState QuestState { get; set; }

	public List<QuestStep> Steps { get; private set; }

	public List<QuestVariable> Variables { get; private set; }

	public IList<QuestStep> ReadOnlySteps {
		get { return this.Steps.AsReadOnly(); }
	}

	/// <summary>The GUI element of a quest is named after its definition.</summary>
	public StaticString GuiElementName {
		get { return this.QuestDefinition.Name; }
	}

	public static void LogError(string format, params object[] args) {
		Diagnostics.LogError(format, args);
	}

	/// <summary>
	/// Finds the state of the empire's metaplot quest line: that of its last quest of the metaplot
	/// category, or None when it has none.
	/// </summary>
	public static void FindMetaplotState(MajorEmpire empire, out MetaplotState metaplotState, out bool metaplotSuccess) {
		IQuestRepositoryService questRepositoryService = Services.GetService<IQuestRepositoryService>();
		Quest metaplot = questRepositoryService != null ? questRepositoryService.LastOrDefault(quest => quest.EmpireIndex == empire.Index && quest.QuestDefinition.Category == QuestDefinition.CategoryMetaplot) : null;
		metaplotState = metaplot == null ? MetaplotState.None : (metaplot.QuestState == QuestState.Completed ? MetaplotState.Completed : MetaplotState.InProgress);
		metaplotSuccess = metaplotState == MetaplotState.Completed;
	}

	public bool HasAnyOngoingActions() {
		QuestManager questManager = Services.GetService<IQuestRepositoryService>() as QuestManager;
		return questManager != null && questManager.QuestEffects.Any(effect => effect.QuestInstanceID == this.GUID);
	}

	public void NotifyLogChanged() {
		if (this.LogChanged != null) {
			this.LogChanged(this);
		}
	}

	public QuestStep GetCurrentStep() {
		return this.Steps.LastOrDefault();
	}

	/// <summary>Whether the current step has a choice that is not made yet.</summary>
	public bool IsInChoice() {
		QuestStep step = this.GetCurrentStep();
		return step != null && this.QuestDefinition.GetStepDefinitionByName(step.Name).Choice != null && step.ChosenObjectiveSetIndex < 0;
	}

	public bool IsInForcedChoice() {
		return this.IsInChoice() && this.GetCurrentStep().ForcedChoice;
	}

	public bool IsWaitingForUserChoice() {
		return this.IsInChoice() && !this.IsInForcedChoice();
	}

	public int GetFirstStepChoiceIndex() {
		return this.Steps[0].ChosenObjectiveSetIndex;
	}

	/// <summary>There are no localization tables: a quest's text reads as it is, with its empire's name for $Empire.</summary>
	public string Localize(string text) {
		QuestVariable empire = this.Variables.Find(variable => variable.Name == QuestManager.EmpireVarName);
		return empire != null ? text.Replace("$" + QuestManager.EmpireVarName, empire.Object.ToString()) : text;
	}

	public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
	}

	/// <summary>Its variables are saved by their names, and their values through the quest manager.</summary>
	public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		this.GUID = (GameEntityGUID)serializer.SerializeElement<ulong>("GUID", this.GUID);
		string questDefinitionName = serializer.SerializeElement<string>("QuestDefinition", this.QuestDefinition != null ? (string)this.QuestDefinition.Name : null);
		this.QuestDefinition = Databases.GetDatabase<QuestDefinition>().GetValue(questDefinitionName);
		this.EmpireIndex = serializer.SerializeElement<int>("EmpireIndex", this.EmpireIndex);
		this.QuestState = serializer.SerializeElement<QuestState>("QuestState", this.QuestState);
		this.Steps = serializer.SerializeElement<QuestStep>("Steps", this.Steps, "Step");
		foreach (QuestStep step in this.Steps) {
			step.Load(this.QuestDefinition.GetStepDefinitionByName(step.Name));
		}
		string[] variableNames = serializer.SerializeElement<string[]>("VariableNames", this.Variables.Select(variable => variable.Name).ToArray());
		for (int index = 0; index < variableNames.Length; index++) {
			object value = Services.GetService<IQuestManagementService>().SerializeVariable(serializer, versionProvider, serializer.Mode == Serializer.SerializationMode.Write ? this.Variables[index].Object : null);
			if (serializer.Mode == Serializer.SerializationMode.Read) {
				this.Variables.Add(new QuestVariable(variableNames[index], value));
			}
		}
	}
}
