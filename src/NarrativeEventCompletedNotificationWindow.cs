/*
 * Shows a completed narrative event's effects: on show, the start action previews of the current
 * step's own objective set are joined with newlines, localized through the quest and put in
 * EffectsLabel.
 */
using UnityEngine;
using Amplitude;
using Amplitude.Unity.Event;
using Amplitude.Unity.Game;
using Amplitude.Unity.Gui;

	public class NarrativeEventCompletedNotificationWindow : NotificationWindow
	{
		public AgePrimitiveLabel EffectsLabel;
		private NotificationNarrativeEventCompleted notifEventCompleted;

		/// <summary>
		/// Re-casts GuiNotification on every read and asserts the result; the field only caches the
		/// last cast.
		/// </summary>
		public NotificationNarrativeEventCompleted NotifNarrativeEventCompleted
		{
			get
			{
				notifEventCompleted = this.GuiNotification as NotificationNarrativeEventCompleted;
				Game.AssertNotNull(notifEventCompleted);
				return notifEventCompleted;
			}
		}

		protected override void OnBeginShow(bool instant)
		{
            base.OnBeginShow(instant);

			QuestStep currentStep = this.NotifNarrativeEventCompleted.Quest.GetCurrentStep();
			QuestObjectiveSet ownObjectiveSet = currentStep.GetOwnObjectiveSet();
			string text = string.Empty;
			bool isFirst = true;
			// With no previews the text stays empty.
			foreach (QuestActionDescription questActionDescription in ownObjectiveSet.StartActionsPreview)
			{
				if (isFirst)
				{
					isFirst = false;
				}
				else
				{
					text += "\n";
				}
				text += questActionDescription.ToGuiString(false);
			}

			this.EffectsLabel.Text = this.NotifNarrativeEventCompleted.Quest.Localize(text);
		}
	}
