using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// The player's notifications: their windows, opened and minimized, dismissing them, and going
/// from one to the next.
/// </summary>
public interface IGuiNotificationService {
	event CollectionChangeEventHandler PlayerEmpireNotificationsCollectionChanged;

	IList<GuiNotification> PlayerEmpireNotifications { get; }

	void ToggleGuiNotification(GuiNotification guiNotification, bool instant);

	void DismissGuiNotification(GuiNotification guiNotification, bool instant);

	bool CanNavigateToNextNotification(GuiNotification guiNotification);

	bool CanNavigateToPreviousNotification(GuiNotification guiNotification);

	void NavigateToNextNotification(GuiNotification guiNotification);

	void NavigateToPreviousNotification(GuiNotification guiNotification);
}
