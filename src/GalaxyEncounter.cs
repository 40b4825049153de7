using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// An encounter in the galaxy's 3D view, which plays its battle again for a player to watch: its
/// flotillas and ships are laid out at its star system, the watching empire's side nearer the
/// galaxy's south, facing the other, each with a card controller, which shows its cards by the
/// camera's distance while the battle screen shows, and a card over the fighters' duel when both
/// sides carry fighters. Halfway through the watch each ship takes the damage that it took in the
/// battle; at its end the battle's objects go. The renderer is not in this build: nothing is drawn.
/// With the watch setting on, a battle of the player's empire plays as soon as it is fought, unless
/// a side retreated.
/// </summary>
public class GalaxyEncounter : MonoBehaviour {
	/// <summary>How long a watch lasts, in seconds.</summary>
	public float WatchDuration = 1f;

	/// <summary>A watch here never waits for the player's input; the test automation sets this while it plays battles.</summary>
	public static bool DoNotWaitForPlayerInput { get; set; }

	public float GroupDistance = 4f;

	public float FlotillaSpacing = 3f;

	public float ShipSpacing = 1f;

	private GameObject battle;

	public GuiGalaxyScreen GuiGalaxyScreen { get; private set; }

	public List<BattleFlotillaCardController> FlotillaCardControllers { get; } = new List<BattleFlotillaCardController>();

	public List<IDockHolderEntityCardProvider> ShipCardProviders { get; } = new List<IDockHolderEntityCardProvider>();

	public BattleFighterDuelCardController FighterDuelCardController { get; private set; }

	public bool IsWatching {
		get { return this.battle != null; }
	}

	public void Bind(Encounter encounter) {
		encounter.StateChanged += this.Encounter_StateChanged;
	}

	/// <summary>A watch plays to its end before another starts.</summary>
	public void StartPostExecutionWatch(int empireIndex, Encounter encounter) {
		encounter.HasBeenWatched = true;
		if (this.IsWatching) {
			return;
		}
		this.GuiGalaxyScreen = Gui.GuiService.GetWindow<GuiGalaxyScreen>(true);
		this.battle = new GameObject("Battle");
		this.battle.transform.parent = this.transform;
		this.battle.AddComponent<AgeTransform>();
		this.FlotillaCardControllers.Clear();
		this.ShipCardProviders.Clear();
		this.FighterDuelCardController = null;
		List<IGuiBattleCardHolder> ships = new List<IGuiBattleCardHolder>();
		foreach (EncounterGroup group in encounter.Groups) {
			float side = group.Leader.Empire.Index == empireIndex ? -1f : 1f;
			foreach (EncounterFlotillaSetup flotillaSetup in group.Setup.FlotillaSetups.Where(flotillaSetup => flotillaSetup.IsFlotillaValid)) {
				Vector3 position = this.transform.position + new Vector3((flotillaSetup.Index - 1) * this.FlotillaSpacing, 0f, side * this.GroupDistance);
				GalaxyEncounterFlotilla flotilla = this.AddHolder<GalaxyEncounterFlotilla>(string.Format("Flotilla {0} of {1}", flotillaSetup.Index + 1, group.Leader.Empire.Name), position, side);
				flotilla.Bind(group, flotillaSetup);
				BattleFlotillaCardController flotillaController = this.AddController<BattleFlotillaCardController>(flotilla.ToString());
				flotillaController.BattleFlotillaCard = this.AddCard<BattleFlotillaCard, BattleFlotillaCardPositionning>(flotillaController);
				flotillaController.Bind(flotilla, this, ships);
				flotillaController.OnShowBattleScreen();
				flotillaController.IsInScanView = true;
				this.FlotillaCardControllers.Add(flotillaController);
				for (int index = 0; index < flotillaSetup.Ships.Count; index++) {
					GalaxyEncounterShip ship = this.AddHolder<GalaxyEncounterShip>(new GuiShip(flotillaSetup.Ships[index].Ship).GetFullTitle(null), position + new Vector3((index - (flotillaSetup.Ships.Count - 1) * 0.5f) * this.ShipSpacing, 0f, 0f), side);
					ship.Bind(flotillaSetup.Ships[index], flotilla);
					ships.Add(ship);
					BattleShipCardController shipController = this.AddController<BattleShipCardController>(ship.ToString());
					shipController.DetailedBattleShipCard = this.AddCard<BattleShipCardDetailed, BattleShipCardPositionning>(shipController);
					shipController.SimplifiedBattleShipCard = this.AddCard<BattleShipCardSimple, BattleShipCardPositionning>(shipController);
					IDockHolderEntityCardProvider shipCardProvider = shipController;
					shipCardProvider.Bind(ship, this, ships);
					shipCardProvider.OnShowBattleScreen();
					shipCardProvider.IsInScanView = true;
					flotillaController.RegisterChildBattleShipCardController(shipController);
					this.ShipCardProviders.Add(shipCardProvider);
				}
			}
		}
		if (encounter.Groups.All(group => group.Setup.Ships.Any(ship => ship.GetPropertyValue(SimulationProperties.Ship.FighterUnitsCount) > 0f))) {
			this.FighterDuelCardController = this.AddController<BattleFighterDuelCardController>("FighterDuel");
			this.FighterDuelCardController.BattleFighterDuelCard = this.AddCard<BattleFighterDuelCard, BattleFighterDuelCardPositionning>(this.FighterDuelCardController);
			this.FighterDuelCardController.Bind(this, this.transform.position);
		}
		this.StartCoroutine(this.Watch(ships.Cast<GalaxyEncounterShip>().ToArray()));
	}

	private IEnumerator Watch(GalaxyEncounterShip[] ships) {
		int frames = Mathf.RoundToInt(this.WatchDuration / Time.deltaTime);
		for (int frame = 0; frame < frames; frame++) {
			if (frame == frames / 2) {
				foreach (GalaxyEncounterShip ship in ships) {
					ship.TakeDamage(ship.EncounterShip.DamageReceived);
				}
			}
			yield return null;
		}
		Object.Destroy(this.battle);
		this.battle = null;
	}

	/// <summary>A thing of the battle, turned toward the other side.</summary>
	private T AddHolder<T>(string name, Vector3 position, float side) where T : GalaxyEncounterEntity {
		GameObject holder = new GameObject(name);
		holder.transform.parent = this.battle.transform;
		holder.transform.position = position;
		holder.transform.rotation = Quaternion.LookRotation(new Vector3(0f, 0f, -side));
		return holder.AddComponent<T>();
	}

	/// <summary>A card controller, of the galaxy screen's prefab.</summary>
	private T AddController<T>(string name) where T : MonoBehaviour {
		return this.battle.GetComponent<AgeTransform>().InstantiateChild<AgeTransform>(this.GuiGalaxyScreen.BattleCardPrefab, name).gameObject.AddComponent<T>();
	}

	/// <summary>A card of the controller, of the galaxy screen's prefab, with its positionning.</summary>
	private TCard AddCard<TCard, TPositionning>(MonoBehaviour controller) where TCard : GuiPanel where TPositionning : MonoBehaviour {
		TCard card = controller.GetComponent<AgeTransform>().InstantiateChild<TCard>(this.GuiGalaxyScreen.BattleCardPrefab, typeof(TCard).Name);
		card.gameObject.AddComponent<TPositionning>();
		return card;
	}

	private void Encounter_StateChanged(object sender, EncounterStateChangedEventArgs e) {
		Encounter encounter = (Encounter)sender;
		if (e.EncounterState == EncounterState.Finished && Amplitude.Unity.Framework.Application.Registry.GetValue(BattleSetupNotificationWindow.WatchSpaceBattleToggleRegistryPath, false) && encounter.GetContenderByEmpireIndex(Gui.PlayerEmpire.Index) != null && !encounter.HasAnyContenderRetreated) {
			this.StartPostExecutionWatch(Gui.PlayerEmpire.Index, encounter);
		}
	}
}
