using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Amplitude.Serialization;

/// <summary>
/// Holds the wars of the game. A relation that takes the war ability starts a war, which the empire
/// whose order changed it declared; one that loses it ends the war between the two empires. Its save
/// holds its wars.
/// </summary>
public class DiplomaticWarRepository : ServiceGameAncillary<IDiplomaticWarRepositoryService>, IDiplomaticWarRepositoryService {
	private readonly List<WarInstance> wars = new List<WarInstance>();

	public event CollectionChangeEventHandler OnWarCollectionChange;

	public override IEnumerator LoadGame(Game game) {
		yield return base.LoadGame(game);
		foreach (MajorEmpire empire in game.EnumerableMajorEmpires) {
			empire.GetAgency<DepartmentOfForeignAffairs>().DiplomaticRelationStateChange += this.DepartmentOfForeignAffairs_DiplomaticRelationStateChange;
		}
	}

	public bool TryGetWarInstanceOpposingEmpires(Empire empire, Empire otherEmpire, out WarInstance warInstance) {
		warInstance = this.wars.FirstOrDefault(candidate => candidate.Opposes(empire, otherEmpire));
		return warInstance != null;
	}

	/// <summary>
	/// Each war's attacker and defender, by their indices, and its war exhaust trend; read back, the
	/// wars oppose the game's empires again.
	/// </summary>
	public override void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		base.SerializeElements(serializer, versionProvider);
		int[] attackers = serializer.SerializeElement("Attackers", this.wars.Select(war => war.AttackerGroup[0].Empire.Index).ToArray());
		int[] defenders = serializer.SerializeElement("Defenders", this.wars.Select(war => war.DefenderGroup[0].Empire.Index).ToArray());
		float[] exhaustTrends = serializer.SerializeElement("ExhaustTrends", this.wars.Select(war => war.ExhaustTrend).ToArray());
		if (serializer.Mode == Serializer.SerializationMode.Read) {
			for (int index = 0; index < attackers.Length; index++) {
				WarInstance war = new WarInstance(this.Game.Empires[attackers[index]], this.Game.Empires[defenders[index]]);
				war.ChangeExhaustTrend(exhaustTrends[index] * 100f);
				this.wars.Add(war);
			}
		}
	}

	protected override void Releasing() {
		this.wars.Clear();
		base.Releasing();
	}

	private void DepartmentOfForeignAffairs_DiplomaticRelationStateChange(object sender, DiplomaticRelationStateChangeEventArgs e) {
		WarInstance war;
		this.TryGetWarInstanceOpposingEmpires(e.Empire, e.EmpireWithWhichTheStatusChange, out war);
		bool atWar = e.State.HasAbility(DiplomaticAbilityDefinition.Names.War);
		if (atWar == (war != null)) {
			return;
		}
		war = war ?? new WarInstance(e.Empire, e.EmpireWithWhichTheStatusChange);
		if (atWar) {
			this.wars.Add(war);
		} else {
			this.wars.Remove(war);
		}
		if (this.OnWarCollectionChange != null) {
			this.OnWarCollectionChange(this, new CollectionChangeEventArgs(atWar ? CollectionChangeAction.Add : CollectionChangeAction.Remove, war));
		}
	}
}
