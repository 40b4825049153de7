/*
 * Checks the constructible repository service over one game. It finds designs, improvements and
 * technologies by name, and follows ship design registrations and removals with Add and Remove
 * change events. It keeps its first entry when a name is registered again, and it is gone once the
 * game ends.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Amplitude.Unity.Framework;
using Xunit;

public class ConstructibleTests {
	[Fact]
	public void LookupHoldsDesignsAndElementsAndFollowsDesignChanges() {
		TestSetup.StartGame(1);
		ConstructibleRepository constructibles = (ConstructibleRepository)Services.GetService<IConstructibleRepositoryService>();
		IShipDesignRepositoryService shipDesigns = Services.GetService<IShipDesignRepositoryService>();
		IConstructible constructible;
		foreach (string name in new[] { "UnitedScout", "UnitedColonizer", "SophonsProbe", "StarSystemImprovementSpacePort", "TechnologyHyperspaceLanes" }) {
			Assert.True(constructibles.TryGetValue(name, out constructible), name);
		}
		// The shipyard is stored as a plain ConstructibleElement.
		Assert.IsType<ConstructibleElement>(constructibles.TryGetValue("StarSystemImprovementShipyard", out constructible) ? constructible : null);

		List<CollectionChangeAction> actions = new List<CollectionChangeAction>();
		constructibles.ConstructibleRepositoryChange += (sender, e) => actions.Add(e.Action);
		ShipDesign frigate = new ShipDesign("UnitedFrigate");
		shipDesigns.Register(frigate);
		Assert.True(constructibles.TryGetValue("UnitedFrigate", out constructible));
		Assert.Same(frigate, constructible);
		shipDesigns.Unregister(frigate);
		Assert.False(constructibles.TryGetValue("UnitedFrigate", out constructible));

		Assert.True(constructibles.TryGetValue("UnitedScout", out constructible));
		// A second UnitedScout is not taken: the lookup still gives the first one, and no event is
		// raised for it.
		constructibles.Register(new ShipDesign("UnitedScout"));
		IConstructible first;
		constructibles.TryGetValue("UnitedScout", out first);
		Assert.Same(constructible, first);
		Assert.Equal(new[] { CollectionChangeAction.Add, CollectionChangeAction.Remove }, actions);
		TestSetup.EndGame();
		// EndGame removes the service.
		Assert.Null(Services.GetService<IConstructibleRepositoryService>());
	}
}
