/*
 * Checks the downloadable content catalog that a freshly bound manager exposes, and how the unlock
 * database handles a repeated name. The first test attaches the manager to a new game object and
 * runs its service binding through TestSetup.Run. It then reads the catalog, the skin lookup and
 * the service registration, releases the manager and destroys the object. The second test loads
 * the unlock datatables, then deserializes one more element under a name that is already stored.
 */
using System;
using System.Linq;
using Amplitude.Unity.Framework;
using UnityEngine;
using Xunit;

public class DownloadableContentTests {
	[Fact]
	public void ManagerHoldsTheCatalogAndIgnitesTheMezariSkin() {
		GameObject gameObject = new GameObject("Application");
		DownloadableContentManager manager = gameObject.AddComponent<DownloadableContentManager>();
		// BindServices must run to completion before any assertion, because the catalog and the
		// service registration are read straight after it.
		TestSetup.Run(manager.BindServices());

		Assert.Equal(new uint[] { 2, 10, 11, 12, 13, 14 }, manager.DownloadableContents.Select(content => content.Number));
		Assert.Equal(new[] { "EarlyAccessSubscriber", "Update5", "Update6", "Update7", "MinorDLCQuests", "MinorDLCMusic" }, manager.DownloadableContents.Select(content => (string)content.Name));
		Assert.Equal(new uint[] { 527500, 763330, 392110, 392110, 813410, 813420 }, manager.DownloadableContents.Select(content => content.SteamAppId));
		Assert.Equal(new DateTime(2016, 9, 1, 18, 0, 2), manager.DownloadableContents[0].ReleaseDate);
		Assert.Equal(new DateTime(2018, 3, 12, 18, 0, 0), manager.DownloadableContents[5].ReleaseDate);
		DownloadableContentRestriction mapping = manager.DownloadableContents[1].Restrictions.First(restriction => restriction.Category == DownloadableContentRestrictionCategory.Mapping);
		Assert.Equal("Prefabs/Game/SpaceShips/SS_Terrans_Large_01", (string)mapping.ReplacedKey);
		Assert.Equal(new[] { "Mezari" }, manager.GetShipCustomSkins(FactionTrait.AffinityMappingUnitedEmpire).Select(skin => (string)skin));
		// A faction string with no custom skin yields an empty sequence, not null; only the United
		// Empire's mapping affinity gets a skin here.
		Assert.Empty(manager.GetShipCustomSkins("AffinityMappingHarmony"));
		Assert.Same(manager, Services.GetService<IDownloadableContentService>());
		manager.Release();
		UnityEngine.Object.Destroy(gameObject);
	}

	[Fact]
	public void AnUnlockNamedTwiceIsRegisteredOnceThenTouched() {
		Databases.LoadDatatables("Data/Unlocks");
		IDatabase<UnlockDatatableElement> database = Databases.GetDatabase<UnlockDatatableElement>();
		Assert.Single(database.GetValues(), unlock => unlock.Name == "UnlockTestTwice");
		Assert.Single(database.GetValues(), unlock => unlock.Name == "UnlockTestOnce");

		UnlockDatatableElement again = new UnlockDatatableElement { Name = "UnlockTestTwice" };
		// Running PostDeserialization on an element whose name is already stored replaces the
		// stored value rather than adding a second entry.
		again.PostDeserialization();
		Assert.Same(again, database.GetValue("UnlockTestTwice"));
		Assert.Single(database.GetValues(), unlock => unlock.Name == "UnlockTestTwice");
	}
}
