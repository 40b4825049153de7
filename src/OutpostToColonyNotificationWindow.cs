/*
 * Outpost-to-colony notification whose manage callback minimizes the window and opens the star
 * system management view for the notification's game node.
 */
using UnityEngine;
using Amplitude;
using Amplitude.Unity.Event;
using Amplitude.Unity.Game;
using Amplitude.Unity.Gui;

	public class OutpostToColonyNotificationWindow : NotificationWindow
	{
		public NotificationOutpostToColony OutpostToColonyNotification
		{
			get { return this.GuiNotification as NotificationOutpostToColony; }
		}

		private void OnManageCb(GameObject obj = null)
		{
			this.OnMinimizeCb(obj);
			Gui.GuiGameWindowService.RequestStarSystemManagementViewLevel(this.OutpostToColonyNotification.GameNode.GUID);
		}
	}
