using System.IO;
using Amplitude;
using Amplitude.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// An action that an entity of the game (an empire, a fleet) takes, under its definition, in a
/// context. The server initializes it and hands it to the clients through its binary
/// serialization; the initiator's department of labour then loads it, starts it, updates it during
/// the turn and at its end, and terminates it when it is over or canceled; its release drops its
/// context. A saved game keeps it through its attributes and elements.
/// </summary>
public abstract class EntityAction : ISerializable {
	private StaticString definitionName;
	private GameEntityGUID initiatorGUID;

	protected EntityAction(ulong entityActionID, EntityActionDefinition definition, IEntityActionInitiator initiator, EntityActionContext context) {
		this.EntityActionID = entityActionID;
		this.Definition = definition;
		this.Initiator = initiator;
		this.Context = context;
	}

	protected EntityAction() {
	}

	public ulong EntityActionID { get; private set; }

	public EntityActionDefinition Definition { get; private set; }

	public IEntityActionInitiator Initiator { get; private set; }

	public EntityActionContext Context { get; private set; }

	public EntityActionState State { get; private set; }

	/// <summary>Whether a saved game leaves the action out; an action that lasts says otherwise.</summary>
	public virtual bool SkipSerialization {
		get { return true; }
	}

	/// <summary>The department of commerce of the initiator's empire.</summary>
	protected DepartmentOfCommerce DepartmentOfCommerce {
		get { return this.InitiatorEmpire.GetAgency<DepartmentOfCommerce>(); }
	}

	private Empire InitiatorEmpire {
		get { return Game.GetGame().Empires[this.Initiator.EmpireIndex]; }
	}

	/// <summary>The server takes the action when its initiator can execute it in its context.</summary>
	public virtual bool ServerInitialize() {
		return this.Definition.CanBeExecuted(this.Initiator, this.Context);
	}

	/// <summary>
	/// Finds the definition and the initiator of an action read from a saved game; false when the
	/// action misses one of them or its context.
	/// </summary>
	public virtual bool Load() {
		if (this.Definition == null) {
			this.Definition = EntityActionDefinition.GetEntityActionDefinition(this.definitionName);
		}
		if (this.Initiator == null) {
			IEntityActionInitiator initiator;
			Services.GetService<IGameEntityRepositoryService>().TryGetValue(this.initiatorGUID, out initiator);
			this.Initiator = initiator;
		}
		return this.Definition != null && this.Initiator != null && this.Context != null;
	}

	public void Start() {
		this.ClientInitialize();
	}

	public void Update() {
		if (this.State == EntityActionState.Main) {
			this.ClientUpdate();
		}
	}

	public virtual void ClientEndTurn() {
	}

	/// <summary>The action ends: it leaves its main state, then takes back what it did.</summary>
	public void Terminate() {
		this.State = EntityActionState.Terminated;
		this.ClientFinalize();
	}

	/// <summary>Once released, the action no longer has a context, and ignores the events it still gets.</summary>
	public virtual void Release() {
		this.Context = null;
	}

	public virtual void Serialize(BinaryWriter writer) {
		writer.Write(this.EntityActionID);
	}

	public virtual void Deserialize(BinaryReader reader) {
		this.EntityActionID = reader.ReadUInt64();
	}

	public virtual void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
		this.EntityActionID = serializer.SerializeAttribute<ulong>("EntityActionID", this.EntityActionID);
		this.State = serializer.SerializeAttribute<EntityActionState>("State", this.State);
		this.definitionName = serializer.SerializeAttribute<string>("Definition", this.Definition != null ? this.Definition.Name : this.definitionName);
		this.initiatorGUID = (GameEntityGUID)serializer.SerializeAttribute<ulong>("Initiator", this.Initiator != null ? this.Initiator.GUID : this.initiatorGUID);
	}

	public virtual void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		this.Context = serializer.SerializeElement<EntityActionContext>("Context", this.Context);
	}

	public override string ToString() {
		return string.Format("{0} #{1} of {2}", this.Definition.Name, this.EntityActionID, this.Initiator);
	}

	protected virtual void ClientInitialize() {
		this.State = EntityActionState.Main;
	}

	protected virtual void ClientUpdate() {
	}

	protected virtual void ClientFinalize() {
	}

	/// <summary>The action ends at once; a silent cancel does not tell the department's listeners.</summary>
	protected void CancelAction(bool silent) {
		this.InitiatorEmpire.GetAgency<DepartmentOfLabour>().ClientTerminateAction(this, silent);
	}

	/// <summary>The action is done; the department of labour ends it at the turn's end.</summary>
	protected void SetAsWaitingForTerminationSignal() {
		this.State = EntityActionState.WaitingForTerminationSignal;
	}
}
