/*
 * Keeps one ConstellationOwnershipStatus per galaxy constellation and refreshes them when
 * colonies, alliances or empire eliminations change. Ignite reads the minimal colony count, and
 * BindServices binds the colony repository and event service and loads the bonus database.
 * OnGalaxyLoaded then either creates the statuses, each with a seeded random bonus, or relinks
 * saved ones, and LoadGame subscribes to colony and alliance events before a first full update.
 * Each status gets this manager as its client and reads the repositories, galaxy and colony count
 * through the explicit interface members. PreRelease and UnbindServices undo the subscriptions,
 * and Releasing disposes the statuses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Amplitude;
using Amplitude.Extensions;
using Amplitude.Serialization;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Runtime;

public class ConstellationStatusManager : GameAncillary, IConstellationOwnershipStatusClient, IConstellationStatusManagementService
{
	
	#region Static Fields

		private static readonly StaticString MinimalColoniesCountKey = "Gameplay/ConstellationOwnership/MinimalColonyCount";

	#endregion
	
	#region Fields
		
		/// <summary>
		/// When freshly built, this array is indexed like galaxy.Constellations; it stays null
		/// until OnGalaxyLoaded or deserialization fills it.
		/// </summary>
		private ConstellationOwnershipStatus[] constellationStatuses;
		private WeakReference<IEventService> weakEventService;
		private WeakReference<IColonizedStarSystemRepositoryService> weakColonizedStarSystemRepository;
		private WeakReference<IAllianceRepositoryService> weakAllianceRepository;
		private Galaxy galaxy;
		private IDatabase<ConstellationOwnershipBonusDefinition> constellationBonusDb;
		private int minColoniesCount;

	#endregion

	#region Properties
		
		/// <summary>
		/// Lazily yields the statuses in array order, or nothing while the array is null.
		/// </summary>
		public IEnumerable<IConstellationOwnershipStatus> ConstellationStatuses
		{
			get
			{
				if (this.constellationStatuses != null)
				{
					int index = 0;
					while (index < this.constellationStatuses.Length)
					{
						yield return constellationStatuses[index];
						index++;
					}
				}
			}
		}

		/// <summary>
		/// Gets the alliance repository service.
		/// </summary>
		IAllianceRepositoryService IConstellationOwnershipStatusClient.AllianceRepository
		{
			get { return (this.weakAllianceRepository != null ? this.weakAllianceRepository.Target : null); }
		}

		/// <summary>
		/// Gets the colonized star system repository service.
		/// </summary>
		IColonizedStarSystemRepositoryService IConstellationOwnershipStatusClient.ColonizedStarSystemRepository
		{
			get { return (this.weakColonizedStarSystemRepository != null ? this.weakColonizedStarSystemRepository.Target : null); }
		}

		/// <summary>
		/// Gets the event service.
		/// </summary>
		IEventService IConstellationOwnershipStatusClient.EventService
		{
			get
			{
				// Asserts that the event service is bound, but still returns null rather than
				// throwing when it is not.
				Game.Assert(this.weakEventService != null && this.weakEventService.Target != null);
				return this.weakEventService != null ? this.weakEventService.Target : null;
			}
		}

		/// <summary>
		/// Gets the galaxy service.
		/// </summary>
		Galaxy IConstellationOwnershipStatusClient.Galaxy
		{
			get { return this.galaxy; }
		}

		/// <summary>
		/// Read from the registry in Ignite and left at zero when the key is missing.
		/// </summary>
		int IConstellationOwnershipStatusClient.MinimalColoniesCount
		{
			get { return this.minColoniesCount; }
		}

	#endregion
		
	#region Methods
		
		public override void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider)
		{
			base.SerializeAttributes(serializer, versionProvider);
		}

		public override void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider)
		{
			base.SerializeElements(serializer, versionProvider);
			// Saved statuses come back here as a non-null array, which makes OnGalaxyLoaded relink
			// them instead of picking new bonuses.
			this.constellationStatuses = serializer.SerializeElement("ConstellationsStatuses", this.constellationStatuses);
		}

		public override IEnumerator Ignite(IServiceContainer serviceContainer)
		{
			yield return base.Ignite(serviceContainer);
			// The current value is passed as the default, so a missing registry key leaves it
			// unchanged.
			minColoniesCount = 	Runtime.Registry.GetValue(MinimalColoniesCountKey, minColoniesCount);
		}

		public override IEnumerator BindServices(IServiceContainer serviceContainer)
		{
			yield return base.BindServices();
			// The alliance repository is not bound here; LoadGame looks it up later.
			yield return base.BindService<IColonizedStarSystemRepositoryService>(weakRef => this.weakColonizedStarSystemRepository = weakRef);
			yield return base.BindService<IEventService>(weakRef => this.weakEventService = weakRef);
			// The event service is dereferenced right after binding, so the bind must have
			// produced a live reference.
			this.weakEventService.Target.EventRaised += this.EventService_OnEventRaised;
			// PickRandomBonuses falls back to no bonuses while this database is null.
			this.constellationBonusDb = Databases.GetDatabase<ConstellationOwnershipBonusDefinition>();
			serviceContainer.AddService<IConstellationStatusManagementService>(this);
		}

		public override void UnbindServices(IServiceContainer serviceContainer)
		{
			serviceContainer.RemoveService<IConstellationStatusManagementService>();
			this.weakColonizedStarSystemRepository = null;
			// The event service may already be gone, so the handler is removed only if its target
			// still exists.
			if (this.weakEventService != null && this.weakEventService.Target != null)
			{
				this.weakEventService.Target.EventRaised -= this.EventService_OnEventRaised;
			}
			this.weakEventService = null;
			this.constellationBonusDb = null;
			base.UnbindServices(serviceContainer);
		}

		public override IEnumerator OnGalaxyLoaded(Galaxy galaxy)
		{
			yield return base.OnGalaxyLoaded(galaxy);
			this.galaxy = galaxy;
			
			Constellation[] constellations = this.galaxy.Constellations;

			// A null array means a new game, so statuses are created; otherwise the deserialized
			// statuses only need to be relinked to this manager.
			if (this.constellationStatuses == null)
			{
				ConstellationOwnershipBonusDefinition[] choosenBonuses = PickRandomBonuses();

				this.constellationStatuses = new ConstellationOwnershipStatus[constellations.Length];
				for (int i = 0; i < constellations.Length; i++)
				{
					// choosenBonuses has one slot per constellation, so index i lines up; a slot
					// is null when no bonus definitions exist.
					this.constellationStatuses[i] = new ConstellationOwnershipStatus(constellations[i], choosenBonuses[i], this);
				}
			}
			else
			{
				for (int i = 0; i < this.constellationStatuses.Length; i++)
				{
					this.constellationStatuses[i].Load(this);
				}
			}
		}

		public override IEnumerator LoadGame(Game game)
		{
			yield return base.LoadGame(game);

			if (this.weakColonizedStarSystemRepository != null && this.weakColonizedStarSystemRepository.Target != null)
			{
				IColonizedStarSystemRepositoryService repository = this.weakColonizedStarSystemRepository.Target;
				repository.OnColonizedStarSystemStateChanged += this.ColonizedStarSystemRepository_OnStateChanged;
				repository.OnColonizedStarSystemCollectionChanged += this.ColonizedStarSystemRepository_OnCollectionChanged;
			}

			this.weakAllianceRepository = Services.GetServiceWeakRef<IAllianceRepositoryService>();
			if (this.weakAllianceRepository != null && this.weakAllianceRepository.Target != null)
			{
				IAllianceRepositoryService repository = this.weakAllianceRepository.Target;
				repository.OnAllianceCollectionChange += this.AllianceRepository_OnCollectionChanged;

				// Each existing alliance is subscribed so that empires joining or leaving it reach
				// every status; alliances added later are handled by
				// AllianceRepository_OnCollectionChanged.
				foreach (Alliance alliance in repository)
				{
					this.SetupAlliance(alliance, true);
				}
			}
			// With no constellation argument, every status is updated once.
			this.UpdateOwnerships();
		}

		public override void PreRelease()
		{
			// Mirrors LoadGame: alliance handlers are removed from the repository and from each
			// alliance before the reference is dropped.
			if (this.weakAllianceRepository != null && this.weakAllianceRepository.Target != null)
			{
				IAllianceRepositoryService repository2 = this.weakAllianceRepository.Target;
				repository2.OnAllianceCollectionChange -= this.AllianceRepository_OnCollectionChanged;
				foreach (Alliance alliance in repository2)
				{
					this.SetupAlliance(alliance, false);
				}
			}
			this.weakAllianceRepository = null;

			if (this.weakColonizedStarSystemRepository != null && this.weakColonizedStarSystemRepository.Target != null)
			{
				IColonizedStarSystemRepositoryService repository = this.weakColonizedStarSystemRepository.Target;
				repository.OnColonizedStarSystemStateChanged -= this.ColonizedStarSystemRepository_OnStateChanged;
				repository.OnColonizedStarSystemCollectionChanged -= this.ColonizedStarSystemRepository_OnCollectionChanged;
			}
			
			base.PreRelease();
		}

		protected override void Releasing()
		{
			base.Releasing();
			if (this.constellationStatuses != null)
			{
				for (int i = 0; i < this.constellationStatuses.Length; i++)
				{
					// Each status is disposed before its slot is cleared, and the array is then
					// dropped, so ConstellationStatuses yields nothing afterwards.
					this.constellationStatuses[i].Dispose();
					this.constellationStatuses[i] = null;
				}
				this.constellationStatuses = null;
			}
			this.galaxy = null;
		}

		private void RebuildContestants()
		{
			Game game = this.Game as Game;

			IAllianceRepositoryService allianceRepository = null;
			if (this.weakAllianceRepository != null && this.weakAllianceRepository.Target != null)
			{
				allianceRepository = this.weakAllianceRepository.Target;
			}

			for (int i = 0; i < this.constellationStatuses.Length; i++)
			{
				this.constellationStatuses[i].BuildContestants();
			}
		}

		/// <summary>
		/// A null constellation updates every status; otherwise only the status whose Constellation
		/// matches is updated.
		/// </summary>
		private void UpdateOwnerships(Constellation constellation = null)
		{
			Game game = this.Game as Game;

			IColonizedStarSystemRepositoryService colonizedStarSystemRepository = null;
			if (this.weakColonizedStarSystemRepository != null)
			{
				colonizedStarSystemRepository = this.weakColonizedStarSystemRepository.Target;
			}
			Game.Assert(colonizedStarSystemRepository != null);

			for (int i = 0; i < this.constellationStatuses.Length; i++)
			{
				if (constellation != null && constellation != this.constellationStatuses[i].Constellation)
				{
					continue;
				}
				this.constellationStatuses[i].Update();
			}
		}
		
		/// <summary>
		/// Returns one bonus slot per constellation, and an empty or missing database gives an
		/// array of nulls. Otherwise the full bonus list is reshuffled on each pass and copied in
		/// order until every slot is filled. With 5 constellations and bonuses A and B, three
		/// passes might give [B, A, A, B, B], so no bonus is used more than once beyond any other.
		/// The generator is seeded with the galaxy seed, so the same seed and database order give
		/// the same assignment.
		/// </summary>
		private ConstellationOwnershipBonusDefinition[] PickRandomBonuses()
		{
			int constellationCount = this.galaxy.Constellations.Length;
			ConstellationOwnershipBonusDefinition[] results = new ConstellationOwnershipBonusDefinition[constellationCount];

			ConstellationOwnershipBonusDefinition[] allBonusDefinitions = (this.constellationBonusDb != null ? this.constellationBonusDb.GetValues() : new ConstellationOwnershipBonusDefinition[] { });

			if (allBonusDefinitions.Length == 0)
			{
				Array.Clear(results, 0, results.Length);
				return results;
			}

			List<ConstellationOwnershipBonusDefinition> buffer = new List<ConstellationOwnershipBonusDefinition>();
			System.Random random = new System.Random(this.Game.Galaxy.Seed);

			int index = 0;
			int iterations = 0;
			while (index < constellationCount && iterations < 10)
			{
				buffer.Clear();
				buffer.AddRange(allBonusDefinitions);
				buffer.Shuffle(random);
				
				for (int i = 0; i < buffer.Count; i++)
				{
					results[index++] = buffer[i];
					if (index == constellationCount)
					{
						break;
					}
				}
			}

			Game.Assert(iterations < 10);
			if (iterations == 10)
			{
				Array.Clear(results, 0, results.Length);
			}

			return results;
		}

	#endregion

	#region Event Handler

		private void ColonizedStarSystemRepository_OnStateChanged(object sender, StarSystemStateChangedEventArgs args)
		{
			// Null args or a null system leave constellation null, which leads to a full update;
			// systems on nodes that don't count toward ownership return early.
			Constellation constellation = null;
			if (args != null && args.ColonizedStarSystem != null)
			{
				constellation = args.ColonizedStarSystem.Node.Constellation;
				// Check if the node is worth a change in the ownership
				if (!constellation.MustBeColonizedForConstellationOwnership(args.ColonizedStarSystem.Node))
				{
					return;
				}
			}
			if (constellation != null)
			{
				for (int i = 0; i < this.constellationStatuses.Length; i++)
				{
					if (this.constellationStatuses[i].Constellation == constellation)
					{
						// A system that turns into a colony is reported as Add, and one that stops
						// being a colony is reported as Remove. A change between two non-colony
						// states sends nothing but still updates that constellation.
						bool oldIsColony = args.OldState == StarSystemState.Colony;
						bool isColony = args.State == StarSystemState.Colony;
						if (oldIsColony != isColony)
						{
							var action = isColony ? CollectionChangeAction.Add : CollectionChangeAction.Remove;
							this.constellationStatuses[i].NotifyColonyUpdate(args.ColonizedStarSystem, action);
						}
						break;
					}
				}
			}

			this.UpdateOwnerships(constellation);
		}

		private void ColonizedStarSystemRepository_OnCollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			Constellation constellation = null;
			ColonizedStarSystem element = e.Element as ColonizedStarSystem;
			// If the element is not a ColonizedStarSystem, constellation stays null and every
			// status is updated.
			if (e.Element != null && element != null)
			{
				constellation = element.Node.Constellation;
				// Check if the node is worth a change in the ownership
				if (!constellation.MustBeColonizedForConstellationOwnership(element.Node))
				{
					return;
				}
			}

			// Only colonies are forwarded; an element in any other state returns without an
			// update.
			if (element != null && element.State != StarSystemState.Colony)
			{
				return;
			}

			if (constellation != null)
			{
				// The loop does not stop at the first match, so every status with this
				// constellation gets the collection action as given.
				for (int i = 0; i < this.constellationStatuses.Length; i++)
				{
					if (this.constellationStatuses[i].Constellation == constellation)
					{
						this.constellationStatuses[i].NotifyColonyUpdate(element, e.Action);
					}
				}
			}

			this.UpdateOwnerships(constellation);
		}

		private void SetupAlliance(Alliance alliance, bool register)
		{
			if (register)
			{
				alliance.OnEmpireCollectionChange += this.Alliances_OnCollectionChanged;
			}
			else
			{
				alliance.OnEmpireCollectionChange -= this.Alliances_OnCollectionChanged;
			}
		}

		private void AllianceRepository_OnCollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			Alliance element = e.Element as Alliance;
			// Add subscribes to the alliance's empire changes; any other action unsubscribes,
			// except Refresh, which is skipped.
			if (element != null && e.Action != CollectionChangeAction.Refresh)
			{
				this.SetupAlliance(element, e.Action == CollectionChangeAction.Add);
			}
		}

		private void Alliances_OnCollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			AllianceEmpire allianceEmpire = e.Element as AllianceEmpire;
			// The empire is null when the member is not a MajorEmpire, yet the notification still
			// goes to every status with that null.
			MajorEmpire empire = allianceEmpire != null ? allianceEmpire.Empire as MajorEmpire : null;
			Alliance alliance = sender as Alliance;
			if (alliance != null && allianceEmpire != null && e.Action != CollectionChangeAction.Refresh)
			{
				for (int i = 0; i < this.constellationStatuses.Length; i++)
				{
					this.constellationStatuses[i].NotifyAllianceUpdate(alliance, empire, e.Action == CollectionChangeAction.Add);
				}
			}
		}

		private void EventService_OnEventRaised(object sender, Amplitude.Unity.Event.EventRaisedEventArgs args)
		{
			// Only empire elimination triggers a full update; other events are ignored.
			if (args.RaisedEvent is EventEmpireEliminated)
			{
				this.UpdateOwnerships();
			}
		}

	#endregion

}
