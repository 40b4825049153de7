/*
 * Shows a narrative event's notification and carries the player's pick of one of up to MaxChoices
 * options through two orders. Refresh fills ChoiceTable in one of three modes: the current step's
 * effects when the notification has no choice, the selectable available choices while the quest
 * waits in an unforced choice, or the single chosen or forced choice. Clicking an item stores its
 * objective set index in currentChosenObjectiveSetIndex, which RefreshButtons reads to enable
 * Validate. ValidateCurrentChoice posts OrderPrepareQuestChoice, and OnTicketRaised posts
 * OrderValidateQuestChoice when that succeeds. When the validate order succeeds, OnTicketRaised
 * selects the item matching the quest's recorded choice and hides the rest, while the
 * notification's ChoiceState records each stage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Amplitude;
using Amplitude.Unity.Event;
using Amplitude.Unity.Game;
using Amplitude.Unity.Gui;

public class NarrativeEventBegunNotificationWindow : NotificationWindow
{
	public AgeTransform DescriptionGroup;
	public AgeTransform ChoiceTitleGroup;
	public AgePrimitiveLabel ChoiceTitle;
	public AgeTransform ChoiceTable;
	public Transform EventChoiceItemPrefab;
	public AgeControlButton ValidateButton;
	/// <summary>
	/// Upper bound on the choice items Refresh builds, however many choices the step has available.
	/// </summary>
	public const int MaxChoices = 3;
	public const float ChoicesSpacing = 20f;
	/// <summary>
	/// Number of choice items built by the choice mode of Refresh; BindEventChoiceItem passes it to
	/// each item while the quest is in choice.
	/// </summary>
	private int numberOfChoices;
	/// <summary>
	/// Start delay for the next typewriter set up by ConfigureModifier; each call adds increment,
	/// so labels configured in one pass start at 0, 0.2, 0.4 and so on.
	/// </summary>
	private float delay;
	/// <summary>
	/// Objective set index of the selected choice, or -1 when none is selected; Validate is enabled
	/// only when it is 0 or more.
	/// </summary>
	private int currentChosenObjectiveSetIndex = -1;
	private float increment = 0.2f;

	private NotificationNarrativeEventBegun NotificationNarrativeEventBegun { get; set; }
	private Quest Quest { get; set; }
	private GuiQuest GuiQuest { get; set; }

	/// <summary>
	/// Completion callback for both quest choice orders. A processed prepare order is followed by a
	/// validate order for the current step and locks the table; a refused one returns ChoiceState
	/// to NotChosen. A processed validate order swaps Validate for Dismiss and shows the quest's
	/// recorded choice; a refused one unlocks the table and restores the buttons so the player can
	/// choose again.
	/// </summary>
	public void OnTicketRaised(object sender, TicketRaisedEventArgs e)
	{
		if (e.Order is OrderPrepareQuestChoice)
		{
			if (e.Result == PostOrderResponse.Processed)
			{
				QuestStep step = this.Quest.GetCurrentStep();
				// The validate order carries only the empire, quest and step name, since the
				// chosen index went out with the prepare order; its empire comes from the
				// notification, while the prepare order uses the player's empire.
				OrderValidateQuestChoice order = new OrderValidateQuestChoice(this.NotificationNarrativeEventBegun.Empire.Index, this.Quest, step.Name);
				Ticket ticket;
				Gui.GetActivePlayerController().PostOrder(order, out ticket, new EventHandler<TicketRaisedEventArgs>(this.OnTicketRaised));
				// The table stays disabled until the validate order answers, so the selection
				// can't change in between.
				this.ChoiceTable.Enable = false;
				this.NotificationNarrativeEventBegun.ChoiceState = NotificationNarrativeEventBegun.ChoiceProcessingState.Chosen;
			}
			else
			{
				this.NotificationNarrativeEventBegun.ChoiceState = NotificationNarrativeEventBegun.ChoiceProcessingState.NotChosen;
			}
		}
		if (e.Order is OrderValidateQuestChoice)
		{
			if (e.Result == PostOrderResponse.Processed)
			{
				this.ChoiceTable.Enable = true;
				this.ValidateButton.Visible = false;
				this.DismissButton.Visible = true;
				this.DismissButton.Enable = true;
				// The index is read back from the quest instead of the local selection, so the
				// display matches what the quest recorded.
				this.currentChosenObjectiveSetIndex = this.Quest.GetFirstStepChoiceIndex();
				for (int i = 0; i < this.ChoiceTable.Children.Count; i++)
				{
					AgeTransform ageTransform = this.ChoiceTable.Children[i];
					if (ageTransform.Visible)
					{
						EventChoiceItem component = ageTransform.GetComponent<EventChoiceItem>();
						if (component.ObjectiveSet.Index == this.currentChosenObjectiveSetIndex)
						{
							component.Select();
						}
						else
						{
							component.Hide();
						}
					}
				}
			}
			else
			{
				this.NotificationNarrativeEventBegun.ChoiceState = NotificationNarrativeEventBegun.ChoiceProcessingState.NotChosen;
				this.ChoiceTable.Enable = true;
				this.RefreshButtons();
			}
		}
	}

	protected override IEnumerator Load()
	{
		yield return base.Load();
		this.ChoiceTable.StrictVisibility = true;
		yield break;
	}

	protected override void OnBeginShow(bool instant)
	{
		base.OnBeginShow(instant);
		this.NotificationNarrativeEventBegun = (this.GuiNotification as NotificationNarrativeEventBegun);
		Gui.AssertNotNull(this.NotificationNarrativeEventBegun);
		this.Quest = this.NotificationNarrativeEventBegun.Quest;
		// Without a quest the window asks to hide itself, but the FirstShow and typewriter steps
		// below still run.
		if (this.Quest == null)
		{
			Gui.LogWarning("Trying to show a QuestBegunNotificationWindow without any quest.");
			Gui.GuiService.HideWindow(this, false);
		}
		else
		{
			this.GuiQuest = GuiQuest.Create(this.Quest);
			base.RefreshNow();
			// While the quest still waits for the player nothing is preselected (-1); otherwise
			// the step's chosen objective set index is kept so BindEventChoiceItem turns that
			// item's toggle on.
			this.currentChosenObjectiveSetIndex = ((!this.Quest.IsWaitingForUserChoice()) ? this.Quest.GetCurrentStep().ChosenObjectiveSetIndex : -1);
		}
		// On the first show the description group stays hidden until OnEndShow reveals and
		// animates it; on later shows it appears at once with its modifiers reset.
		if (this.FirstShow)
		{
			this.DescriptionGroup.Visible = false;
		}
		else
		{
			this.DescriptionGroup.Visible = true;
			this.DescriptionGroup.ResetAllModifiers(false, false, true);
		}
		// Restarts the stagger that ConfigureModifier builds up in delay.
		this.delay = 0f;
		AgeModifierTypewriter typewriter = this.NotificationDescription.GetComponent<AgeModifierTypewriter>();
		// The first show types the description out; later shows jump the typewriter to its end,
		// set the label's line and character cursors to -1 and recompute the text, the same steps
		// as OnQuickShowTextCb.
		if (this.FirstShow)
		{
			typewriter.StartAnimation();
		}
		else
		{
			typewriter.ResetToEnd();
			typewriter.ControlLabel.CurrentLine = -1;
			typewriter.ControlLabel.CurrentCharInLine = -1;
			typewriter.ControlLabel.ComputeText();
		}
	}

	protected override void OnEndShow()
	{
		base.OnEndShow();
		if (this.FirstShow)
		{
			this.DescriptionGroup.Visible = true;
			this.DescriptionGroup.StartAllModifiers(true, false);
		}
	}

	/// <summary>
	/// Unbinds every choice item before the base hide runs; GuiQuest is dropped here and rebuilt in
	/// the next OnBeginShow.
	/// </summary>
	protected override void OnEndHide()
	{
		foreach (EventChoiceItem eventChoiceItem in this.ChoiceTable.GetChildren<EventChoiceItem>(true))
		{
			eventChoiceItem.Unbind();
		}
		this.GuiQuest = null;
		base.OnEndHide();
	}

	protected override void Refresh()
	{
		base.Refresh();
		// Tooltip data is released first because only the forced-choice mode sets it again; the
		// other modes set none.
		this.ChoiceTitle.AgeTransform.AgeTooltip.ReleaseData();
		// No choice: a single item shows the effects of the current step, bound by
		// BindEventSingleItem with its toggle on.
		if (!this.NotificationNarrativeEventBegun.HasChoice)
		{
			this.ChoiceTitle.Text = "%NotificationNarrativeEventBegunEventEffectsTitle";
			QuestStep[] steps = new QuestStep[]
			{
				this.Quest.GetCurrentStep()
			};
			this.ChoiceTable.ReserveChildren(steps.Length, this.EventChoiceItemPrefab, "Item");
			this.ChoiceTable.RefreshChildrenArray<QuestStep>(steps, new AgeTransform.RefreshTableItem<QuestStep>(this.BindEventSingleItem));
			this.ChoiceTable.Children[0].GetComponent<EventChoiceItem>().ShowAndFade();
		}
		else if (this.Quest.IsInChoice() && !this.Quest.IsInForcedChoice())
		{
			this.ChoiceTitle.Text = "%NotificationNarrativeEventBegunSelectChoiceTitle";
			QuestStep currentStep = this.Quest.GetCurrentStep();
			QuestStepDefinition stepDefinitionByName = this.Quest.QuestDefinition.GetStepDefinitionByName(currentStep.Name);
			// At most MaxChoices items are shown; if 5 choices are available, only the
			// first 3 available ones are listed.
			this.numberOfChoices = Math.Min(currentStep.AvailableChoiceCount, MaxChoices);
			QuestStepChoiceItemDefinition[] availableChoices = new QuestStepChoiceItemDefinition[this.numberOfChoices];
			int choiceCount = 0;
			// Copies the definition of each available choice, in step order, from the same index
			// as its availability flag, and stops once numberOfChoices are taken. Example: flags
			// [false, true, true, false, true] with AvailableChoiceCount 3 give the definitions at
			// 1, 2 and 4.
			for (int i = 0; i < currentStep.ChoicesAvailability.Length; i++)
			{
				if (choiceCount >= this.numberOfChoices)
				{
					break;
				}
				if (currentStep.ChoicesAvailability[i])
				{
					availableChoices[choiceCount] = stepDefinitionByName.Choice.ChoiceItems[i];
					choiceCount++;
				}
			}
			this.ChoiceTable.ReserveChildren(this.numberOfChoices, this.EventChoiceItemPrefab, "Item");
			this.ChoiceTable.RefreshChildrenArray<QuestStepChoiceItemDefinition>(availableChoices, new AgeTransform.RefreshTableItem<QuestStepChoiceItemDefinition>(this.BindEventChoiceItem));
			for (int j = 0; j < this.ChoiceTable.Children.Count; j++)
			{
				AgeTransform ageTransform = this.ChoiceTable.Children[j];
				if (ageTransform.Visible)
				{
					EventChoiceItem component = ageTransform.GetComponent<EventChoiceItem>();
					component.ShowAndFade();
				}
			}
		}
		else
		{
			// Made or forced choice: the single item is the first step's choice definition at that
			// step's ChosenObjectiveSetIndex, while the forced check reads the current step.
			QuestStep questStep = this.Quest.ReadOnlySteps[0];
			QuestStepDefinition firstStepDefinition = this.Quest.QuestDefinition.GetStepDefinitionByName(questStep.Name);
			if (this.Quest.GetCurrentStep().ForcedChoice)
			{
				// A forced choice gets a tooltip built from the objective set's
				// OnlyChoiceTooltipKey, localized through the quest and colorized.
				string key = this.GuiQuest.CurrentStepGuiElement.ObjectivesSets[questStep.ChosenObjectiveSetIndex].OnlyChoiceTooltipKey;
				this.ChoiceTitle.Text = "%NotificationNarrativeEventBegunChoiceForcedTitle";
				this.ChoiceTitle.AgeTransform.AgeTooltip.Content = Gui.ColorizeText(this.Quest.Localize(key), "#E73C3C#");
			}
			else
			{
				this.ChoiceTitle.Text = "%NotificationNarrativeEventBegunChoiceSelectedTitle";
			}
			this.ChoiceTable.ReserveChildren(1, this.EventChoiceItemPrefab, "Item");
			this.ChoiceTable.RefreshChildrenArray<QuestStepChoiceItemDefinition>(new QuestStepChoiceItemDefinition[]
			{
				firstStepDefinition.Choice.ChoiceItems[questStep.ChosenObjectiveSetIndex]
			}, new AgeTransform.RefreshTableItem<QuestStepChoiceItemDefinition>(this.BindEventChoiceItem));
			this.ChoiceTable.Children[0].GetComponent<EventChoiceItem>().ShowAndFade();
			// Reaching this mode means the quest holds a choice, so a ChoiceState that disagrees
			// is logged and corrected to Chosen.
			if (this.NotificationNarrativeEventBegun.ChoiceState != NotificationNarrativeEventBegun.ChoiceProcessingState.Chosen)
			{
				Gui.LogWarning("Quest and NotificationNarrativeEventBegun somehow out of sync. It seems the choice has been transfered to the quest but not to the Notification. Network error?");
				this.NotificationNarrativeEventBegun.ChoiceState = NotificationNarrativeEventBegun.ChoiceProcessingState.Chosen;
			}
		}
		this.RefreshButtons();
		// The base description is replaced by the quest's own localized description; on the first
		// show its typewriter is configured with the current stagger delay.
		this.NotificationDescription.Text = this.Quest.Localize(Gui.GetDescription(this.Quest.GuiElementName));
		if (this.FirstShow)
		{
			this.ConfigureModifier(this.NotificationDescription);
		}
	}

	/// <summary>
	/// Validate is visible only while the quest is in choice and the notification offers one, and
	/// enabled only with a selection; Dismiss is shown exactly when Validate is hidden. Example: in
	/// choice with nothing picked, Validate shows disabled and Dismiss is hidden.
	/// </summary>
	private void RefreshButtons()
	{
		this.ValidateButton.Visible = (this.Quest.IsInChoice() && this.NotificationNarrativeEventBegun.HasChoice);
		this.ValidateButton.Enable = (this.currentChosenObjectiveSetIndex >= 0);
		this.DismissButton.Visible = !this.ValidateButton.Visible;
		this.DismissButton.Enable = true;
	}

	/// <summary>
	/// Does nothing without a selection. Otherwise posts the prepare order with the player's empire
	/// and the selected index, sets ChoiceState to ChoiceSelected, which OnChoiceDoubleClick
	/// checks, and disables Validate against a second click.
	/// </summary>
	private void ValidateCurrentChoice()
	{
		if (this.currentChosenObjectiveSetIndex >= 0)
		{
			QuestStep currentStep = this.Quest.GetCurrentStep();
			OrderPrepareQuestChoice order = new OrderPrepareQuestChoice(Gui.PlayerEmpire.Index, this.Quest, currentStep.Name, this.currentChosenObjectiveSetIndex);
			Ticket ticket;
			Gui.GetActivePlayerController().PostOrder(order, out ticket, new EventHandler<TicketRaisedEventArgs>(this.OnTicketRaised));
			this.NotificationNarrativeEventBegun.ChoiceState = NotificationNarrativeEventBegun.ChoiceProcessingState.ChoiceSelected;
			this.ValidateButton.Enable = false;
		}
	}

	/// <summary>
	/// Sets the label's typewriter to its current text, starts it after the current delay and moves
	/// delay on by increment for the next label.
	/// </summary>
	private void ConfigureModifier(AgePrimitiveLabel label)
	{
		AgeModifierTypewriter typewriter = label.GetComponent<AgeModifierTypewriter>();
		typewriter.SetupModifier(label.Text, 0, 50f);
		typewriter.StartDelay = this.delay;
		this.delay += this.increment;
	}

	/// <summary>
	/// Binds a choice item to the current step's objective set named by the definition. On the
	/// first show items wait until the first modifier of ChoiceTitleGroup ends, so a start delay of
	/// 0.3 and duration of 0.5 give 0.8; later shows use 0. The item count passed is
	/// numberOfChoices while in choice, else 1, and the toggle is on only for the selected
	/// objective set.
	/// </summary>
	private void BindEventChoiceItem(AgeTransform tableItem, QuestStepChoiceItemDefinition choiceItemDefinition, int index)
	{
		EventChoiceItem component = tableItem.GetComponent<EventChoiceItem>();
		QuestStep currentStep = this.Quest.GetCurrentStep();
		QuestObjectiveSet questObjectiveSet = currentStep.ObjectiveSets[choiceItemDefinition.ObjectiveSetIndex];
		Gui.AssertNotNull(currentStep);
		AgeModifierItem ageModifierItem = this.ChoiceTitleGroup.AgeFirstModifierSet.ModifierItems[0];
		float delay = (!this.FirstShow) ? 0f : (ageModifierItem.Duration + ageModifierItem.StartDelay);
		component.Bind(this.Quest, currentStep, questObjectiveSet, base.gameObject, index, (!this.Quest.IsInChoice()) ? 1 : this.numberOfChoices, delay);
		component.Toggle.State = (this.currentChosenObjectiveSetIndex == component.ObjectiveSet.Index);
	}

	/// <summary>
	/// Binds the effects item to the step's first objective set as a single item, with the same
	/// start delay rule as BindEventChoiceItem and its toggle always on.
	/// </summary>
	private void BindEventSingleItem(AgeTransform tableItem, QuestStep step, int index)
	{
		EventChoiceItem component = tableItem.GetComponent<EventChoiceItem>();
		Gui.AssertNotNull(step);
		AgeModifierItem ageModifierItem = this.ChoiceTitleGroup.AgeFirstModifierSet.ModifierItems[0];
		float delay = (!this.FirstShow) ? 0f : (ageModifierItem.Duration + ageModifierItem.StartDelay);
		component.Bind(this.Quest, step, step.ObjectiveSets[0], base.gameObject, index, 1, delay);
		component.Toggle.State = true;
	}

	/// <summary>
	/// While a choice is open the toggles act as a radio group: the clicked item becomes the
	/// selection and is turned on, the other visible items off, then the buttons are refreshed.
	/// Otherwise every visible toggle is forced back on, so the shown items stay marked whatever is
	/// clicked.
	/// </summary>
	private void OnChoiceSelected(EventChoiceItem choiceItem)
	{
		if (this.NotificationNarrativeEventBegun.HasChoice && this.Quest.IsInChoice())
		{
			for (int i = 0; i < this.ChoiceTable.Children.Count; i++)
			{
				AgeTransform ageTransform = this.ChoiceTable.Children[i];
				if (ageTransform.Visible)
				{
					EventChoiceItem component = ageTransform.GetComponent<EventChoiceItem>();
					if (choiceItem == component)
					{
						this.currentChosenObjectiveSetIndex = component.ObjectiveSet.Index;
						component.Toggle.State = true;
					}
					else
					{
						component.Toggle.State = false;
					}
				}
			}
			this.RefreshButtons();
		}
		else
		{
			for (int j = 0; j < this.ChoiceTable.Children.Count; j++)
			{
				AgeTransform ageTransform = this.ChoiceTable.Children[j];
				if (ageTransform.Visible)
				{
					EventChoiceItem component = ageTransform.GetComponent<EventChoiceItem>();
					component.Toggle.State = true;
				}
			}
		}
	}

	private void OnValidateCb(GameObject obj = null)
	{
		this.ValidateCurrentChoice();
	}

	/// <summary>
	/// A double click selects the item and confirms it at once, skipping the Validate button, unless
	/// a choice already waits for the server.
	/// </summary>
	private void OnChoiceDoubleClick(EventChoiceItem choiceItem)
	{
		if (this.NotificationNarrativeEventBegun.HasChoice && this.Quest.IsInChoice() && this.NotificationNarrativeEventBegun.ChoiceState != NotificationNarrativeEventBegun.ChoiceProcessingState.ChoiceSelected)
		{
			this.OnChoiceSelected(choiceItem);
			this.ValidateCurrentChoice();
		}
	}

	/// <summary>
	/// Finishes the description typewriter at once when there is one; the cursor reset and
	/// recompute run either way.
	/// </summary>
	private void OnQuickShowTextCb()
	{
		AgeModifierTypewriter typewriter = this.NotificationDescription.GetComponent<AgeModifierTypewriter>();
		if (typewriter != null)
		{
			typewriter.ResetToEndAndUpdate();
		}
		this.NotificationDescription.CurrentLine = -1;
		this.NotificationDescription.CurrentCharInLine = -1;
		this.NotificationDescription.ComputeText();
	}
}
