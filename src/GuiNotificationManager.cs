/*
 * Once BindServices has run, it listens to the event service and turns matching game events into
 * notifications, kept in arrival order. The factory table maps each event type to a builder, and a
 * null result is dropped. Each notification type has one window, found by WindowType, that shows
 * one notification at a time. Show rebinds that window, and toggle, dismiss and navigation all go
 * through it. Every add and every removal is reported through
 * PlayerEmpireNotificationsCollectionChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;

/// <summary>
/// The GUI's notification service: from each event of the game that concerns the player's empire
/// and has a notification, it makes that notification, adds it to the player's, and opens its
/// window if it pops up by itself and the window shows no other. A notification window shows one
/// notification at a time.
/// </summary>
public class GuiNotificationManager : Manager, IGuiNotificationService {
	/// <summary>
	/// Oldest notification first; next and previous navigation walk this order.
	/// </summary>
	private readonly List<GuiNotification> notifications = new List<GuiNotification>();
	/// <summary>
	/// Keyed by the exact runtime type, so a subclass of a listed event finds no entry. The two
	/// quest builders give a notification only for narrative-event quests and return null
	/// otherwise.
	/// </summary>
	private readonly Dictionary<Type, Func<GameEvent, GuiNotification>> notificationFactories = new Dictionary<Type, Func<GameEvent, GuiNotification>> {
		{ typeof(EventNewDownloadableContent), raisedEvent => new NotificationNewDownloadableContent((EventNewDownloadableContent)raisedEvent) },
		{ typeof(EventNewUnlockedContent), raisedEvent => new NotificationNewUnlockedContent((EventNewUnlockedContent)raisedEvent) },
		{ typeof(EventOutpostToColony), raisedEvent => new NotificationOutpostToColony((EventOutpostToColony)raisedEvent) },
		{ typeof(EventQuestBegun), raisedEvent => ((EventQuestBegun)raisedEvent).Quest.QuestDefinition.Category == QuestDefinition.CategoryNarrativeEvent ? new NotificationNarrativeEventBegun((EventQuestBegun)raisedEvent) : null },
		{ typeof(EventQuestCompleted), raisedEvent => ((EventQuestCompleted)raisedEvent).Quest.QuestDefinition.Category == QuestDefinition.CategoryNarrativeEvent ? new NotificationNarrativeEventCompleted((EventQuestCompleted)raisedEvent) : null },
		{ typeof(EventBattleSetup), raisedEvent => new NotificationBattleSetup((EventBattleSetup)raisedEvent) },
		{ typeof(EventBattleReport), raisedEvent => new NotificationBattleReport((EventBattleReport)raisedEvent) },
	};
	private IEventService eventService;

	public event CollectionChangeEventHandler PlayerEmpireNotificationsCollectionChanged;

	public IList<GuiNotification> PlayerEmpireNotifications {
		// A read-only view over the live list: callers see later changes but cannot make them.
		get { return this.notifications.AsReadOnly(); }
	}

	public override IEnumerator BindServices() {
		yield return base.BindServices();
		// The handler is attached only after the event service is bound, and the manager registers
		// itself as IGuiNotificationService last.
		yield return this.BindService<IEventService>(service => this.eventService = service);
		this.eventService.EventRaised += this.EventService_EventRaised;
		Services.AddService<IGuiNotificationService>(this);
	}

	public void ToggleGuiNotification(GuiNotification guiNotification, bool instant) {
		NotificationWindow window = this.GetWindow(guiNotification);
		// The window is hidden only when it is visible and bound to this notification. Otherwise
		// the window is rebound and shown, with FirstShow false.
		if (window.Visible && window.IsBoundTo(guiNotification)) {
			Gui.GuiService.HideWindow(window, instant);
		} else {
			this.Show(guiNotification, false);
		}
	}

	public void DismissGuiNotification(GuiNotification guiNotification, bool instant) {
		NotificationWindow window = this.GetWindow(guiNotification);
		// The window is hidden only if it is bound to this notification, so dismissing a
		// notification that is not on screen leaves the window alone.
		if (window.IsBoundTo(guiNotification)) {
			Gui.GuiService.HideWindow(window, instant);
		}
		// Removing a notification that is not in the list raises no event.
		if (this.notifications.Remove(guiNotification)) {
			this.OnCollectionChanged(CollectionChangeAction.Remove, guiNotification);
		}
	}

	public bool CanNavigateToNextNotification(GuiNotification guiNotification) {
		// For example, with 3 notifications, the one at index 1 can go next (1 < 2), and the one
		// at index 2 cannot.
		return this.notifications.IndexOf(guiNotification) < this.notifications.Count - 1;
	}

	public bool CanNavigateToPreviousNotification(GuiNotification guiNotification) {
		// The first notification, at index 0, has no previous one.
		return this.notifications.IndexOf(guiNotification) > 0;
	}

	public void NavigateToNextNotification(GuiNotification guiNotification) {
		if (this.CanNavigateToNextNotification(guiNotification)) {
			this.Show(this.notifications[this.notifications.IndexOf(guiNotification) + 1], false);
		}
	}

	public void NavigateToPreviousNotification(GuiNotification guiNotification) {
		if (this.CanNavigateToPreviousNotification(guiNotification)) {
			this.Show(this.notifications[this.notifications.IndexOf(guiNotification) - 1], false);
		}
	}

	protected override void Releasing() {
		// Detaches only when a service was bound, because Releasing can run before BindServices
		// finishes.
		if (this.eventService != null) {
			this.eventService.EventRaised -= this.EventService_EventRaised;
		}
		Services.RemoveService<IGuiNotificationService>();
		base.Releasing();
	}

	private NotificationWindow GetWindow(GuiNotification guiNotification) {
		// Casts the window registered for the notification's WindowType; a window of any other
		// type would fail this cast.
		return (NotificationWindow)Gui.GuiService.GetWindow(guiNotification.WindowType, true);
	}

	/// <summary>The notification's window shows it, after hiding the one that it showed.</summary>
	private void Show(GuiNotification guiNotification, bool firstShow) {
		NotificationWindow window = this.GetWindow(guiNotification);
		// Hides the window instantly before rebinding it, so ShowWindow starts from a hidden
		// window even when it was showing another notification.
		Gui.GuiService.HideWindow(window, true);
		window.GuiNotification = guiNotification;
		window.FirstShow = firstShow;
		Gui.GuiService.ShowWindow(window, false);
	}

	private void OnCollectionChanged(CollectionChangeAction action, GuiNotification guiNotification) {
		if (this.PlayerEmpireNotificationsCollectionChanged != null) {
			this.PlayerEmpireNotificationsCollectionChanged(this, new CollectionChangeEventArgs(action, guiNotification));
		}
	}

	private void EventService_EventRaised(object sender, EventRaisedEventArgs e) {
		GameEvent gameEvent = e.RaisedEvent as GameEvent;
		Func<GameEvent, GuiNotification> notificationFactory;
		// Ignores events that are not GameEvents, events for an empire other than the player's,
		// and events whose type has no factory.
		if (gameEvent == null || gameEvent.Empire != Gui.PlayerEmpire || !this.notificationFactories.TryGetValue(gameEvent.GetType(), out notificationFactory)) {
			return;
		}
		GuiNotification guiNotification = notificationFactory(gameEvent);
		if (guiNotification == null) {
			return;
		}
		this.notifications.Add(guiNotification);
		this.OnCollectionChanged(CollectionChangeAction.Add, guiNotification);
		// A window that shows (or is about to show) a notification keeps it; the player reaches
		// the new one from there.
		NotificationWindow window = this.GetWindow(guiNotification);
		// The window counts as free when it has never held a notification, or when it is loaded
		// and hidden. A notification pops up by itself, with FirstShow true, only when it asks to,
		// when auto pop-up is not disabled, and when the window is free.
		if (guiNotification.AutoPopUp && !Gui.GuiGameWindowService.NotificationAutoPopupDisabled && (window.GuiNotification == null || (window.IsLoaded && !window.Visible))) {
			this.Show(guiNotification, true);
		}
	}
}
