using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// The definition of the fleet action that destroys a planet: the sets of descriptors that the
/// ruined planet takes, by planet type, and the descriptors that tag a planet targeted for
/// destruction and the fleet targeting it.
/// </summary>
public class DestroyPlanetFleetActionDefinition : EntityActionDefinition {
	public static readonly StaticString TargetedForDestructionDescriptorName = "PlanetTargetedForDestruction";
	public static readonly StaticString TargetingPlanetForDestructionDescriptorName = "FleetTargetingPlanetForDestruction";

	[XmlElement("DescriptorSet")]
	public SimulationDescriptorSet[] DescriptorSets { get; set; }

	/// <summary>
	/// The fleet can destroy a planet of the node where it is docked, with a ship whose destruction
	/// weapon is charged.
	/// </summary>
	public override bool CanBeExecuted(IEntityActionInitiator initiator, EntityActionContext context, List<FailureInfo> failureInfos = null, ICostResolutionContext costContext = null) {
		if (!base.CanBeExecuted(initiator, context, failureInfos, costContext)) {
			return false;
		}
		Fleet fleet = (Fleet)initiator;
		Planet planet = ((EntityActionContext_Planet)context).Planet;
		if (!fleet.Position.IsInOrbit || fleet.StarSystemNode != planet.StarSystemNode) {
			FailureInfo.Add(FailureFlags.FleetNotInOrbit, failureInfos);
			return false;
		}
		if (!fleet.Ships.Any(ship => ship.HasAChargedDestructionWeapon())) {
			FailureInfo.Add(FailureFlags.NoChargedDestructionWeapon, failureInfos);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Descriptors that a destroyed planet of a type (of any type when none is given) takes, each
	/// in the place of those of its type.
	/// </summary>
	public class SimulationDescriptorSet {
		[XmlAttribute]
		public string PlanetType { get; set; }

		[XmlElement("Descriptor")]
		public string[] DescriptorNames { get; set; }

		/// <summary>False, changing nothing, when the planet is not of the set's type or a descriptor is missing.</summary>
		public bool ApplyEffects(Planet planet) {
			IDatabase<SimulationDescriptor> database = Databases.GetDatabase<SimulationDescriptor>();
			SimulationDescriptor[] descriptors = (this.DescriptorNames ?? new string[0]).Select(name => database.GetValue(name)).ToArray();
			if ((!string.IsNullOrEmpty(this.PlanetType) && (string)planet.Type != this.PlanetType) || descriptors.Contains(null)) {
				return false;
			}
			foreach (SimulationDescriptor descriptor in descriptors) {
				planet.SwapDescriptor(descriptor);
			}
			return true;
		}
	}
}
