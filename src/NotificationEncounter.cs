using System.ComponentModel;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;

/// <summary>
/// A notification of an encounter of the player's: its groups, the player's on the left, and the
/// encounter while the repository holds it. It goes with its encounter, and its window, showing it,
/// hides. A game joined from a save that holds the encounter goes on with it.
/// </summary>
public abstract class NotificationEncounter : GuiNotification {
	protected NotificationEncounter(EventEncounter raisedEvent) : base(raisedEvent.Empire) {
		this.Encounter = raisedEvent.Encounter;
		this.LeftEmpireGroupIndex = this.Encounter.Groups[0].Leader.Empire == raisedEvent.Empire ? 0 : 1;
		this.RightEmpireGroupIndex = 1 - this.LeftEmpireGroupIndex;
		Services.GetService<IEncounterRepositoryService>().EncounterRepositoryChange += this.EncounterRepository_EncounterRepositoryChange;
		Services.GetService<IGameService>().GameChange += this.GameService_GameChange;
	}

	public Encounter Encounter { get; private set; }

	public int LeftEmpireGroupIndex { get; private set; }

	public int RightEmpireGroupIndex { get; private set; }

	/// <summary>The encounter, or null once the repository no longer holds it.</summary>
	public virtual Encounter GetEncounter() {
		Encounter encounter;
		return Services.GetService<IEncounterRepositoryService>().TryGetValue(this.Encounter.GUID, out encounter) ? encounter : null;
	}

	private void EncounterRepository_EncounterRepositoryChange(object sender, EncounterRepositoryChangeEventArgs e) {
		if (e.Action == CollectionChangeAction.Remove && e.Encounter == this.Encounter) {
			((IEncounterRepositoryService)sender).EncounterRepositoryChange -= this.EncounterRepository_EncounterRepositoryChange;
			Services.GetService<IGameService>().GameChange -= this.GameService_GameChange;
			Gui.GuiNotificationService.DismissGuiNotification(this, false);
		}
	}

	/// <summary>The game joined holds the encounter read back, by its id, or the notification goes.</summary>
	private void GameService_GameChange(object sender, GameChangeEventArgs e) {
		if (e.Action != GameChangeAction.Load) {
			return;
		}
		IEncounterRepositoryService repository = Services.GetService<IEncounterRepositoryService>();
		Encounter encounter;
		if (repository.TryGetValue(this.Encounter.GUID, out encounter)) {
			this.Encounter = encounter;
			repository.EncounterRepositoryChange += this.EncounterRepository_EncounterRepositoryChange;
		} else {
			((IGameService)sender).GameChange -= this.GameService_GameChange;
			Gui.GuiNotificationService.DismissGuiNotification(this, false);
		}
	}
}
