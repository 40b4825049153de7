/*
 * Runs a fleet's planet-destruction action on the client. When the action initializes, it cancels
 * or strips the planet's colonization, applies the first matching set of destruction effects, can
 * play a cutscene for the local player, and notifies the destroying empire and other empires
 * holding colonies in that system. When the action finalizes, it removes the targeting tags from
 * the planet and the fleet and refreshes the destruction charge of one charged ship. An action
 * read back from a save is marked obsolete, so Load only parks it to wait for termination.
 */
using Amplitude;
using Amplitude.Extensions;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Simulation;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Amplitude.Serialization;
using Amplitude.Unity.Event;

public class DestroyPlanetFleetAction : FleetAction
{
	/// <summary>
	/// Set once attributes are read in read mode; Load then waits for the termination signal
	/// instead of letting the action run as usual.
	/// </summary>
	private bool isObsolete;

	public DestroyPlanetFleetAction(ulong entityActionID, DestroyPlanetFleetActionDefinition definition, Fleet initiator, EntityActionContext_Planet context) : base(entityActionID, definition, initiator, context)
	{
	}

	protected DestroyPlanetFleetAction()
	{
	}

	public override void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider)
	{
		base.SerializeAttributes(serializer, versionProvider);
		// The OR-assignment keeps the flag once it is set; any read marks the action obsolete, and
		// a write leaves the flag as it was.
		this.isObsolete |= serializer.Mode == Serializer.SerializationMode.Read;
	}

	public EntityActionContext_Planet Context_Planet
	{
		get
		{
			// Yields null when the base context is of another type.
			return base.Context as EntityActionContext_Planet;
		}
	}

	public DestroyPlanetFleetActionDefinition DestroyPlanetFleetActionDefinition
	{
		get
		{
			return base.Definition as DestroyPlanetFleetActionDefinition;
		}
	}

	public override bool Load()
	{
		if (!base.Load())
		{
			return false;
		}
		// A reloaded action is parked until its termination signal arrives.
		if (this.isObsolete)
		{
			base.SetAsWaitingForTerminationSignal();
		}
		return true;
	}

	protected override void ClientInitialize()
	{
		base.ClientInitialize();
		// The destruction is applied as soon as the client initializes the action.
		this.DestroyPlanet();
	}

	protected override void ClientFinalize()
	{
		IDatabase<SimulationDescriptor> database = Databases.GetDatabase<SimulationDescriptor>(false);
		Game.AssertNotNull(database);
		SimulationDescriptor simulationDescriptor = null;
		Planet planet = this.Context_Planet.Planet;
		// The descriptor is removed only when the database holds it and the planet still carries
		// its tag, so an untagged planet is left alone; the fleet check below works the same way.
		if (planet != null && database.TryGetValue(DestroyPlanetFleetActionDefinition.TargetedForDestructionDescriptorName, out simulationDescriptor) && planet.SimulationObject.Tags.Contains(DestroyPlanetFleetActionDefinition.TargetedForDestructionDescriptorName))
		{
			planet.SimulationObject.RemoveDescriptor(simulationDescriptor);
		}
		if (this.Fleet != null && database.TryGetValue(DestroyPlanetFleetActionDefinition.TargetingPlanetForDestructionDescriptorName, out simulationDescriptor) && this.Fleet.SimulationObject.Tags.Contains(DestroyPlanetFleetActionDefinition.TargetingPlanetForDestructionDescriptorName))
		{
			this.Fleet.SimulationObject.RemoveDescriptor(simulationDescriptor);
		}
		IEndTurnService service = Services.GetService<IEndTurnService>();
		if (service != null)
		{
			// Only the first ship with a charged destruction weapon has its charge refreshed
			// against the current turn; the break leaves any other charged ships untouched.
			foreach (Ship ship in this.Fleet.ShipsIncludingHero)
			{
				if (ship.HasAChargedDestructionWeapon())
				{
					ship.RefreshDestructionCharge(service.Turn);
					ship.Refresh(false);
					break;
				}
			}
		}
		base.ClientFinalize();
	}

	private void DestroyPlanet()
	{
		Planet planet = this.Context_Planet.Planet;
		if (planet != null)
		{
			// These empires are gathered before the decolonization below changes the system's
			// colonized state.
			List<Empire> empiresToWarn = new List<Empire>();
			IColonizedStarSystemRepositoryService service = Services.GetService<IColonizedStarSystemRepositoryService>();
			if (service != null)
			{
				foreach (ColonizedStarSystem colonizedStarSystem in service.GetValues(planet.StarSystemNode.NodePosition))
				{
					// Lost systems and the destroyer's own systems are skipped, because the
					// destroyer receives the main event instead.
					if (colonizedStarSystem.State != StarSystemState.Lost && colonizedStarSystem.Empire != this.Fleet.Empire)
					{
						empiresToWarn.Add(colonizedStarSystem.Empire);
					}
				}
			}
			bool wasColonized = planet.ColonizedPlanet != null;
			// The owner is captured before decolonization, so the event still reports the former
			// owner; the value is Zero for an uncolonized planet.
			ulong eventColonizedBy = (!wasColonized) ? GameEntityGUID.Zero : planet.ColonizedPlanet.ColonizedStarSystem.Empire.GUID;
			if (wasColonized)
			{
				ColonizedStarSystem ownerSystem = planet.ColonizedPlanet.ColonizedStarSystem;
				Game.AssertNotNull(ownerSystem);
				// On the owner's last colonized planet, the whole system goes. For an exploited
				// system, pending attach-mothership actions started by that mothership's garrison
				// are cancelled. Otherwise the interior department removes the system and its
				// planets. If other colonized planets remain, only this one is decolonized.
				if (ownerSystem.PlanetsColonized.Count == 1)
				{
					ExploitedStarSystem exploitedStarSystem = ownerSystem as ExploitedStarSystem;
					if (exploitedStarSystem != null)
					{
						DepartmentOfLabour agency = exploitedStarSystem.Empire.GetAgency<DepartmentOfLabour>();
						Game.AssertNotNull(agency);
						GameEntityGUID mothershipGarrisonGUID = exploitedStarSystem.Mothership.Garrison.GUID;
						agency.ClientCancelActions((EntityAction match) => match is AttachMothershipFleetAction && match.Initiator.GUID == mothershipGarrisonGUID);
					}
					else
					{
						DepartmentOfTheInterior departmentOfTheInterior = ownerSystem.Empire.GetAgency<DepartmentOfTheInterior>();
						Game.AssertNotNull(departmentOfTheInterior);
						departmentOfTheInterior.RemoveColonizedStarSystemAndPlanets(ownerSystem);
					}
				}
				else
				{
					planet.Decolonize();
				}
			}
			// Type and gameplay type are read before the effects apply, so the events report the
			// planet as it was.
			StaticString type = planet.Type;
			StaticString gameplayType = planet.GameplayType;
			DestroyPlanetFleetActionDefinition.SimulationDescriptorSet simulationDescriptorSet = null;
			// Descriptor sets are tried in order, and the first whose ApplyEffects returns true
			// wins. If none does, an error is logged and no refresh, cutscene or event follows.
			for (int i = 0; i < this.DestroyPlanetFleetActionDefinition.DescriptorSets.Length; i++)
			{
				DestroyPlanetFleetActionDefinition.SimulationDescriptorSet descriptorSet = this.DestroyPlanetFleetActionDefinition.DescriptorSets[i];
				if (descriptorSet.ApplyEffects(planet))
				{
					simulationDescriptorSet = descriptorSet;
					break;
				}
			}
			if (simulationDescriptorSet == null)
			{
				Game.LogError("Failed to destroy planet {0}", new object[]
				{
					planet
				});
				return;
			}
			planet.Refresh(false);
			planet.OnDestructionApplied();
			IPlayerControllerRepositoryService playerControllerRepositoryService = Services.GetService<IPlayerControllerRepositoryService>();
			Game.AssertNotNull(playerControllerRepositoryService);
			Game.AssertNotNull(playerControllerRepositoryService.ActivePlayerController);
			// The cutscene path is taken only on the client whose active empire owns the fleet.
			if (playerControllerRepositoryService.ActivePlayerController.Empire == this.Fleet.Empire)
			{
				Ship ship = null;
				// The first ship able to destroy planets is passed to the cutscene; it stays null
				// if no ship qualifies.
				for (int j = 0; j < this.Fleet.ShipsCount; j++)
				{
					Ship candidate = this.Fleet.Ships[j];
					if (candidate.CanDestroyPlanets())
					{
						ship = candidate;
						break;
					}
				}
				IGalaxyEntityFactoryService entityFactory = Services.GetService<IGalaxyEntityFactoryService>();
				Game.AssertNotNull(entityFactory);
				IGameplayOptionsService gameplayOptions = Services.GetService<IGameplayOptionsService>();
				Game.AssertNotNull(gameplayOptions);
				GameObject gameObject;
				// This needs both the cutscene option and a galaxy game object registered for the
				// planet's GUID. Notification auto-popups are then held back until the galaxy view
				// level next changes.
				if (gameplayOptions.EnablePlanetDestructionCutscenes && entityFactory.TryGetValue(planet.GUID, out gameObject))
				{
					GalaxyPlanet galaxyPlanet = gameObject.GetComponent<GalaxyPlanet>();
					IViewService viewService = Services.GetService<IViewService>();
					Game.AssertNotNull(viewService);
					GalaxyView galaxyView = viewService.CurrentView as GalaxyView;
					galaxyView.PlayPlanetDestruction(galaxyPlanet, ship);
					Gui.GuiGameWindowService.DisableNotificationAutoPopupUntilNextGalaxyViewLevelChange();
				}
			}
			IEventService eventService = Services.GetService<IEventService>();
			Game.AssertNotNull(eventService);
			eventService.Notify(new EventPlanetDestroyed(this.Fleet.Empire, this.Fleet, planet, type, gameplayType, wasColonized, eventColonizedBy));
			// One warning is sent per entry collected before decolonization.
			for (int k = 0; k < empiresToWarn.Count; k++)
			{
				eventService.Notify(new EventPlanetDestroyedWarning(empiresToWarn[k], this.Fleet, planet, type));
			}
		}
	}
}
