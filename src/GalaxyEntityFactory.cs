using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using UnityEngine;

/// <summary>
/// The galaxy view's objects of the game's entities: an object with its galaxy planet for each planet
/// of the galaxy, and an object with its galaxy encounter, at its star system, for each encounter of
/// the game, from when it is set up (or read back with a game joined) until it leaves the encounter
/// repository. As a game is released, its objects go, and a game joined in its place has its own.
/// </summary>
public class GalaxyEntityFactory : GalaxyViewTechniqueAncillary, IGalaxyEntityFactoryService {
	private readonly Dictionary<GameEntityGUID, GameObject> gameObjects = new Dictionary<GameEntityGUID, GameObject>();

	private IEncounterRepositoryService encounterRepository;

	public override IEnumerator BindServices(IServiceContainer serviceContainer) {
		yield return base.BindServices(serviceContainer);
		Services.GetService<IGameService>().GameChange += this.GameService_GameChange;
		this.Bind((Game)serviceContainer);
		Services.AddService<IGalaxyEntityFactoryService>(this);
	}

	public override void UnbindServices(IServiceContainer serviceContainer) {
		Services.RemoveService<IGalaxyEntityFactoryService>();
		Services.GetService<IGameService>().GameChange -= this.GameService_GameChange;
		this.Unbind();
		base.UnbindServices(serviceContainer);
	}

	public bool TryGetValue(GameEntityGUID guid, out GameObject gameObject) {
		return this.gameObjects.TryGetValue(guid, out gameObject);
	}

	private void Bind(Game game) {
		foreach (Planet planet in game.Galaxy.Constellations.SelectMany(constellation => constellation.StarSystems).SelectMany(node => node.Planets)) {
			GameObject gameObject = new GameObject("GalaxyPlanet#" + planet.GUID);
			gameObject.transform.parent = this.transform;
			gameObject.AddComponent<GalaxyPlanet>();
			this.gameObjects.Add(planet.GUID, gameObject);
		}
		this.encounterRepository = Services.GetService<IEncounterRepositoryService>();
		this.encounterRepository.EncounterRepositoryChange += this.EncounterRepository_EncounterRepositoryChange;
		foreach (Encounter encounter in this.encounterRepository.Encounters) {
			this.AddEncounter(encounter);
		}
	}

	private void Unbind() {
		this.encounterRepository.EncounterRepositoryChange -= this.EncounterRepository_EncounterRepositoryChange;
		foreach (GameObject gameObject in this.gameObjects.Values) {
			Object.Destroy(gameObject);
		}
		this.gameObjects.Clear();
	}

	private void GameService_GameChange(object sender, GameChangeEventArgs e) {
		if (e.Action == GameChangeAction.Releasing) {
			this.Unbind();
		} else if (e.Action == GameChangeAction.Load) {
			this.Bind((Game)e.Game);
		}
	}

	private void EncounterRepository_EncounterRepositoryChange(object sender, EncounterRepositoryChangeEventArgs e) {
		if (e.Action == CollectionChangeAction.Add) {
			this.AddEncounter(e.Encounter);
		} else if (e.Action == CollectionChangeAction.Remove && this.gameObjects.ContainsKey(e.Encounter.GUID)) {
			Object.Destroy(this.gameObjects[e.Encounter.GUID]);
			this.gameObjects.Remove(e.Encounter.GUID);
		}
	}

	private void AddEncounter(Encounter encounter) {
		GameObject gameObject = new GameObject("GalaxyEncounter#" + encounter.GUID);
		gameObject.transform.parent = this.transform;
		gameObject.transform.position = encounter.StarSystemNode.GalaxyPosition;
		gameObject.AddComponent<GalaxyEncounter>().Bind(encounter);
		this.gameObjects.Add(encounter.GUID, gameObject);
	}
}
