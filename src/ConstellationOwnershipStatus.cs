using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Amplitude;
using Amplitude.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// The ownership of a constellation. It keeps the colonies (star systems in the colony state) that
/// the empires hold on the constellation's star systems that must be colonized, and the contestants:
/// the empires of those colonies, each alone or with the empires of its alliance. The holder is the
/// contestant whose colonies stand on every such star system, and number at least the client's
/// minimal count; its empires hold the descriptor of the constellation's bonus.
/// </summary>
public class ConstellationOwnershipStatus : IConstellationOwnershipStatus, ISerializable {
	private readonly List<ColonizedStarSystem> colonies = new List<ColonizedStarSystem>();
	private readonly List<Empire[]> contestants = new List<Empire[]>();
	private IConstellationOwnershipStatusClient client;
	private StaticString constellationName;
	private StaticString bonusName;

	public ConstellationOwnershipStatus(Constellation constellation, ConstellationOwnershipBonusDefinition bonus, IConstellationOwnershipStatusClient client) {
		this.Constellation = constellation;
		this.Bonus = bonus;
		this.constellationName = constellation.Name;
		this.bonusName = bonus != null ? bonus.Name : null;
		this.Load(client);
	}

	private ConstellationOwnershipStatus() {
	}

	public Constellation Constellation { get; private set; }

	public ConstellationOwnershipBonusDefinition Bonus { get; private set; }

	public Empire[] Holders { get; private set; } = new Empire[0];

	/// <summary>
	/// Takes the client, finds the constellation and the bonus that a save named, and counts the
	/// constellation's colonies in the colony repository.
	/// </summary>
	public void Load(IConstellationOwnershipStatusClient client) {
		this.client = client;
		if (this.Constellation == null) {
			this.Constellation = client.Galaxy.Constellations.First(constellation => constellation.Name == this.constellationName);
			IDatabase<ConstellationOwnershipBonusDefinition> database = Databases.GetDatabase<ConstellationOwnershipBonusDefinition>();
			this.Bonus = database != null && this.bonusName != null ? database.GetValue(this.bonusName) : null;
		}
		this.colonies.Clear();
		this.colonies.AddRange(client.ColonizedStarSystemRepository.GetValues().Where(colony => colony.State == StarSystemState.Colony && colony.Node.Constellation == this.Constellation && this.Constellation.MustBeColonizedForConstellationOwnership(colony.Node)));
	}

	/// <summary>The empires of the colonies, each with the other empires of its alliance.</summary>
	public void BuildContestants() {
		this.contestants.Clear();
		IAllianceRepositoryService allianceRepository = this.client.AllianceRepository;
		foreach (Empire empire in this.colonies.Select(colony => colony.Empire).Distinct()) {
			if (this.contestants.Any(contestant => contestant.Contains(empire))) {
				continue;
			}
			Alliance alliance = allianceRepository != null ? allianceRepository.FindAllianceOf(empire) : null;
			this.contestants.Add(alliance != null ? alliance.Select(allianceEmpire => allianceEmpire.Empire).ToArray() : new Empire[] { empire });
		}
	}

	public void NotifyColonyUpdate(ColonizedStarSystem colonizedStarSystem, CollectionChangeAction action) {
		if (action == CollectionChangeAction.Add && !this.colonies.Contains(colonizedStarSystem)) {
			this.colonies.Add(colonizedStarSystem);
		} else if (action == CollectionChangeAction.Remove) {
			this.colonies.Remove(colonizedStarSystem);
		}
	}

	/// <summary>An empire that joins or leaves an alliance changes the holder only where it has colonies.</summary>
	public void NotifyAllianceUpdate(Alliance alliance, MajorEmpire empire, bool joined) {
		if (this.colonies.Any(colony => colony.Empire == empire)) {
			this.Update();
		}
	}

	/// <summary>Finds the holder; if it changed, the bonus descriptor goes from the old holder to the new.</summary>
	public void Update() {
		this.BuildContestants();
		StarSystemNode[] starSystems = this.Constellation.StarSystems.Where(this.Constellation.MustBeColonizedForConstellationOwnership).ToArray();
		Empire[] holders = this.contestants.FirstOrDefault(contestant => {
			ColonizedStarSystem[] colonies = this.colonies.Where(colony => contestant.Contains(colony.Empire)).ToArray();
			return colonies.Length >= this.client.MinimalColoniesCount && starSystems.All(starSystem => colonies.Any(colony => colony.Node == starSystem));
		}) ?? new Empire[0];
		if (!holders.SequenceEqual(this.Holders)) {
			this.SetBonus(false);
			this.Holders = holders;
			this.SetBonus(true);
		}
	}

	public void Dispose() {
		this.SetBonus(false);
		this.Holders = new Empire[0];
		this.colonies.Clear();
		this.contestants.Clear();
		this.client = null;
	}

	public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
		this.constellationName = serializer.SerializeAttribute<StaticString>("Constellation", this.constellationName);
		this.bonusName = serializer.SerializeAttribute<StaticString>("Bonus", this.bonusName);
	}

	public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
	}

	private void SetBonus(bool held) {
		SimulationDescriptor descriptor = this.Bonus != null ? this.Bonus.Descriptor : null;
		if (descriptor == null) {
			return;
		}
		foreach (Empire empire in this.Holders) {
			if (held) {
				empire.AddDescriptor(descriptor, false);
			} else {
				empire.RemoveDescriptor(descriptor);
			}
			empire.Refresh(false);
		}
	}
}
