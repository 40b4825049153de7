using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Amplitude.Serialization;

/// <summary>
/// Holds the alliances between empires: it renames them, and lets empires leave them, an alliance
/// that no empire is left in being dissolved. Its save holds its alliances.
/// </summary>
public class AllianceRepository : ServiceGameAncillary<IAllianceRepositoryService>, IAllianceRepositoryService {
	private readonly List<Alliance> alliances = new List<Alliance>();

	public event CollectionChangeEventHandler OnAllianceCollectionChange;

	public int AllianceCount {
		get { return this.alliances.Count; }
	}

	public void Register(Alliance alliance) {
		this.ChangeAlliances(CollectionChangeAction.Add, alliance);
	}

	public Alliance FindAllianceOf(Empire empire) {
		return this.alliances.FirstOrDefault(alliance => alliance.Any(allianceEmpire => allianceEmpire.Empire == empire));
	}

	/// <summary>An empty name is refused.</summary>
	public bool Execute(OrderChangeAllianceName order) {
		Alliance alliance = this.alliances.FirstOrDefault(candidate => candidate.GUID == order.AllianceGUID);
		if (alliance == null || string.IsNullOrEmpty(order.Name)) {
			return false;
		}
		alliance.Rename(order.Name);
		return true;
	}

	/// <summary>
	/// The empires leave their alliances, and may take the given relation with the members that
	/// stay.
	/// </summary>
	public bool Execute(OrderLeaveAlliance order) {
		Empire[] empires = Game.GetGame().Empires;
		foreach (int empireIndex in order.EmpireIndexes) {
			Alliance alliance = this.FindAllianceOf(empires[empireIndex]);
			if (alliance == null) {
				return false;
			}
			alliance.RemoveEmpire(empires[empireIndex]);
			if (order.ChangeDiplomaticRelationState) {
				foreach (AllianceEmpire allianceEmpire in alliance) {
					empires[empireIndex].PlayerControllers.Server.PostOrder(new OrderChangeDiplomaticRelationState(empireIndex, allianceEmpire.Empire.Index, order.DiplomaticRelationStateName, order.Silent));
				}
			}
			if (alliance.EmpireCount == 0) {
				this.ChangeAlliances(CollectionChangeAction.Remove, alliance);
			}
		}
		return true;
	}

	/// <summary>
	/// Each alliance's id, name and members, by their indices; read back, the alliances stand in
	/// place of those that the game held.
	/// </summary>
	public override void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		base.SerializeElements(serializer, versionProvider);
		ulong[] guids = serializer.SerializeElement("GUIDs", this.alliances.Select(alliance => (ulong)alliance.GUID).ToArray());
		string[] names = serializer.SerializeElement("Names", this.alliances.Select(alliance => alliance.LocalizedName).ToArray());
		int[][] members = serializer.SerializeElement("Members", this.alliances.Select(alliance => alliance.Select(allianceEmpire => allianceEmpire.Empire.Index).ToArray()).ToArray());
		if (serializer.Mode == Serializer.SerializationMode.Read) {
			foreach (Alliance alliance in this.alliances.ToArray()) {
				this.ChangeAlliances(CollectionChangeAction.Remove, alliance);
			}
			for (int index = 0; index < guids.Length; index++) {
				Alliance alliance = new Alliance((GameEntityGUID)guids[index], names[index]);
				foreach (int member in members[index]) {
					alliance.AddEmpire(this.Game.Empires[member]);
				}
				this.Register(alliance);
			}
		}
	}

	public IEnumerator<Alliance> GetEnumerator() {
		return this.alliances.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return this.GetEnumerator();
	}

	private void ChangeAlliances(CollectionChangeAction action, Alliance alliance) {
		if (action == CollectionChangeAction.Add) {
			this.alliances.Add(alliance);
		} else {
			this.alliances.Remove(alliance);
		}
		if (this.OnAllianceCollectionChange != null) {
			this.OnAllianceCollectionChange(this, new CollectionChangeEventArgs(action, alliance));
		}
	}
}
