using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Amplitude.Unity.Framework;
using UnityEngine;

/// <summary>
/// The galaxy view's objects of the game's entities: an object with its galaxy planet for each planet
/// of the galaxy, and an object with its galaxy encounter, at its star system, for each encounter of
/// the game, from when it is set up until it leaves the encounter repository.
/// </summary>
public class GalaxyEntityFactory : GalaxyViewTechniqueAncillary, IGalaxyEntityFactoryService {
	private readonly Dictionary<GameEntityGUID, GameObject> gameObjects = new Dictionary<GameEntityGUID, GameObject>();

	public override IEnumerator BindServices(IServiceContainer serviceContainer) {
		yield return base.BindServices(serviceContainer);
		Services.GetService<IEncounterRepositoryService>().EncounterRepositoryChange += this.EncounterRepository_EncounterRepositoryChange;
		foreach (Planet planet in ((Game)serviceContainer).Galaxy.Constellations.SelectMany(constellation => constellation.StarSystems).SelectMany(node => node.Planets)) {
			GameObject gameObject = new GameObject("GalaxyPlanet#" + planet.GUID);
			gameObject.transform.parent = this.transform;
			gameObject.AddComponent<GalaxyPlanet>();
			this.gameObjects.Add(planet.GUID, gameObject);
		}
		Services.AddService<IGalaxyEntityFactoryService>(this);
	}

	public override void UnbindServices(IServiceContainer serviceContainer) {
		Services.RemoveService<IGalaxyEntityFactoryService>();
		Services.GetService<IEncounterRepositoryService>().EncounterRepositoryChange -= this.EncounterRepository_EncounterRepositoryChange;
		base.UnbindServices(serviceContainer);
	}

	public bool TryGetValue(GameEntityGUID guid, out GameObject gameObject) {
		return this.gameObjects.TryGetValue(guid, out gameObject);
	}

	private void EncounterRepository_EncounterRepositoryChange(object sender, EncounterRepositoryChangeEventArgs e) {
		if (e.Action == CollectionChangeAction.Add) {
			GameObject gameObject = new GameObject("GalaxyEncounter#" + e.Encounter.GUID);
			gameObject.transform.parent = this.transform;
			gameObject.transform.position = e.Encounter.StarSystemNode.GalaxyPosition;
			gameObject.AddComponent<GalaxyEncounter>().Bind(e.Encounter);
			this.gameObjects.Add(e.Encounter.GUID, gameObject);
		} else if (e.Action == CollectionChangeAction.Remove && this.gameObjects.ContainsKey(e.Encounter.GUID)) {
			Object.Destroy(this.gameObjects[e.Encounter.GUID]);
			this.gameObjects.Remove(e.Encounter.GUID);
		}
	}
}
