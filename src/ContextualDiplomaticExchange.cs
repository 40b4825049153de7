using System.Collections.Generic;
using Amplitude;
using Amplitude.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// An exchange of contextual diplomacy: the first empire proposed the second a term, in a context
/// (none is GameEntityGUID.Zero), with its dynamic effects; the empires answer in turn, each with a
/// choice of the current term, until a choice leaves no term. Only the empires' indices and the
/// terms' names are saved: LoadGame finds the empires, the terms and the context again.
/// </summary>
public class ContextualDiplomaticExchange : IGameEntity, ISerializable {
	private StaticString currentTermName;

	public ContextualDiplomaticExchange(GameEntityGUID guid, Empire firstEmpire, Empire secondEmpire, IGameEntity context, ContextualDiplomaticTermDefinition definition, string moodMessageOverride, Dictionary<StaticString, ContextualDiplomaticTermDynamicEffectContext> dynamicEffectContexts) {
		this.GUID = guid;
		this.FirstEmpire = firstEmpire;
		this.SecondEmpire = secondEmpire;
		this.FirstEmpireIndex = firstEmpire.Index;
		this.SecondEmpireIndex = secondEmpire.Index;
		this.Context = context;
		this.ContextGUID = context != null ? context.GUID : GameEntityGUID.Zero;
		this.FirstTermName = definition.Name;
		this.MoodMessageOverride = moodMessageOverride;
		this.DynamicEffectContexts = dynamicEffectContexts;
		this.SetCurrentTermDefinition(definition, false);
	}

	private ContextualDiplomaticExchange() {
	}

	public GameEntityGUID GUID { get; private set; }

	public Empire FirstEmpire { get; private set; }

	public Empire SecondEmpire { get; private set; }

	public int FirstEmpireIndex { get; private set; }

	public int SecondEmpireIndex { get; private set; }

	public IGameEntity Context { get; private set; }

	public GameEntityGUID ContextGUID { get; private set; }

	public StaticString FirstTermName { get; private set; }

	public string MoodMessageOverride { get; private set; }

	public Dictionary<StaticString, ContextualDiplomaticTermDynamicEffectContext> DynamicEffectContexts { get; private set; }

	/// <summary>The term that awaits an answer; null once the exchange is over.</summary>
	public ContextualDiplomaticTermDefinition CurrentTermDefinition { get; private set; }

	/// <summary>Whether the last answer was positive.</summary>
	public bool LastAnswerIsPositive { get; private set; }

	/// <summary>Whether the first empire is the one to answer (it is not at the start: the second answers the proposal).</summary>
	public bool FirstEmpireIsActive { get; set; }

	public bool IsApplyingEffects { get; set; }

	public void SetCurrentTermDefinition(ContextualDiplomaticTermDefinition definition, bool isPositive) {
		this.CurrentTermDefinition = definition;
		this.currentTermName = definition != null ? definition.Name : null;
		this.LastAnswerIsPositive = isPositive;
	}

	/// <summary>An exchange whose current term no longer fits its context must be cancelled.</summary>
	public bool MustBeCancelled() {
		return this.CurrentTermDefinition != null && !this.CurrentTermDefinition.CheckContext(this.FirstEmpire, this.SecondEmpire, true, this.Context);
	}

	public void LoadGame(Game game) {
		this.FirstEmpire = game.Empires[this.FirstEmpireIndex];
		this.SecondEmpire = game.Empires[this.SecondEmpireIndex];
		this.CurrentTermDefinition = this.currentTermName != null ? Databases.GetDatabase<ContextualDiplomaticTermDefinition>().GetValue(this.currentTermName) : null;
		IGameEntity context = null;
		if (this.ContextGUID.IsValid) {
			Services.GetService<IGameEntityRepositoryService>().TryGetValue(this.ContextGUID, out context);
		}
		this.Context = context;
	}

	public void Release() {
		this.FirstEmpire = null;
		this.SecondEmpire = null;
		this.Context = null;
	}

	public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
		this.GUID = (GameEntityGUID)serializer.SerializeAttribute<ulong>("GUID", this.GUID);
		this.FirstEmpireIndex = serializer.SerializeAttribute("FirstEmpireIndex", this.FirstEmpireIndex);
		this.SecondEmpireIndex = serializer.SerializeAttribute("SecondEmpireIndex", this.SecondEmpireIndex);
		this.ContextGUID = (GameEntityGUID)serializer.SerializeAttribute<ulong>("ContextGUID", this.ContextGUID);
		this.FirstTermName = serializer.SerializeAttribute("FirstTermName", this.FirstTermName);
		this.currentTermName = serializer.SerializeAttribute("CurrentTermName", this.currentTermName);
		this.MoodMessageOverride = serializer.SerializeAttribute("MoodMessageOverride", this.MoodMessageOverride);
		this.LastAnswerIsPositive = serializer.SerializeAttribute("LastAnswerIsPositive", this.LastAnswerIsPositive);
		this.FirstEmpireIsActive = serializer.SerializeAttribute("FirstEmpireIsActive", this.FirstEmpireIsActive);
	}

	public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		this.DynamicEffectContexts = serializer.SerializeElement("DynamicEffectContexts", this.DynamicEffectContexts);
	}
}
