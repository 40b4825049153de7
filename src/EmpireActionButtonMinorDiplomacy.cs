/*
 * Drives one button in the minor-faction diplomacy window for a single empire diplomatic action.
 * Load stores the definition, Bind attaches the two empires and the client object, RefreshContent
 * redraws the button, and Unbind clears that state. CheckPrerequisites refills the shared
 * failureInfos list, and RefreshContent then reads that list to decide visibility, tooltip and
 * enable state. The forceDisable flag keeps the button disabled; it is set after a single-use
 * action starts or when an asynchronous quest check finds no quest, and Unbind clears it. The
 * client object receives messages when an action starts, when the quest check changes the state,
 * and when a hint closes the window.
 */
using System.Collections.Generic;
using Amplitude;
using Amplitude.Graphics.Text;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Game.Orders;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Simulation;
using UnityEngine;

public class EmpireActionButtonMinorDiplomacy : GuiBehaviour
{
	/// <summary>
	/// Localization key shown in the cost label when the cost formatter returns an empty string.
	/// </summary>
	public readonly static StaticString FreeCostLocalization = new StaticString("%NegotiationModalWindowTermFreeCostTitle");
	/// <summary>
	/// Compared with EntityActionDefinitionName so that only the ask-for-quest action reports the
	/// NoMinorFactionQuestAvailable failure when it is force-disabled.
	/// </summary>
	public readonly static StaticString AskForMinorQuestActionName = new StaticString("AskForMinorQuestEmpireAction");

	#region Serialized Fields 

	public AgeTransform EnableGroup;
	public AgeControlButton Button;
	public AgeControlButton HintButton;

	public AgePrimitiveLabel TitleLabel;
	public AgePrimitiveLabel DescriptionLabel;
	public AgePrimitiveImage ActionImage;
	
	public AgeTransform CostGroup;
	public AgePrimitiveLabel CostLabel;

	public PanelFeaturePoliticalImpact PoliticalImpact;
	public AgeTransform NoPoliticalImpactGroup;

	public AgeTooltip Tooltip;

    public AgeControlButton QuestButton;
    #endregion

    #region Private Members
    /// <summary>
    /// Object that receives the SendMessage notifications; it is null outside Bind/Unbind, which
    /// stops late order callbacks from sending messages.
    /// </summary>
    private GameObject client;
	/// <summary>
	/// Holds the registered tutorial key, or null while none is registered, so the key is added and
	/// removed at most once per registration.
	/// </summary>
	private string tutorialKey;
	/// <summary>
	/// When true, CheckPrerequisites reports the action as unavailable even if the definition
	/// allows it.
	/// </summary>
	private bool forceDisable = false;
	/// <summary>
	/// Reused list: CheckPrerequisites clears and refills it, and RefreshContent reads it for the
	/// Discard flag, the tooltip and the button hint.
	/// </summary>
	private List<FailureInfo> failureInfos = new List<FailureInfo>();
	#endregion

	public StaticString EntityActionDefinitionName
	{
		get
		{
			return EmpireDiplomaticActionDefinition.Name;
		}
	}

	public Empire PlayerEmpire { get; set; }
	public Empire OtherEmpire { get; set; }

	public EmpireDiplomaticActionDefinition EmpireDiplomaticActionDefinition { get; private set; }

	#region Public Methods	
	/// <summary>
	/// Must run before Bind or RefreshContent, because every other member reads
	/// EmpireDiplomaticActionDefinition.
	/// </summary>
	public void Load(EmpireDiplomaticActionDefinition empireActionDefinition)
	{
		this.EmpireDiplomaticActionDefinition = empireActionDefinition;
		Gui.AssertNotNull(this.EmpireDiplomaticActionDefinition);
		this.AgeTransform.LocalMatrix = true;
	}

	/// <summary>
	/// For an ask-for-quest action with no quest in progress, posts an availability check order;
	/// the answer arrives later in OnMinorFactionQuestChecked, which may change forceDisable and
	/// ask the client to refresh.
	/// </summary>
	public void Bind(Empire otherEmpire, Empire playerEmpire, GameObject client)
	{
		this.OtherEmpire = otherEmpire;
		this.PlayerEmpire = playerEmpire;

		this.client = client;

        var askQuestDiploElement = EmpireDiplomaticActionDefinition as AskForMinorQuestEmpireActionDefinition;
        if (askQuestDiploElement != null)
        {
            var quest = askQuestDiploElement.GetQuestInProgress(this.PlayerEmpire, OtherEmpire as MinorEmpire);
            if (quest == null)
            {
                var orderCheckMinorQuestAvailable = new OrderCheckIfMinorQuestAvailable(playerEmpire.Index, otherEmpire.Index);
                Ticket ticket;
                // The order goes through the global player empire's client and not through the
                // playerEmpire argument; the ticket itself is not kept.
                Gui.PlayerEmpire.PlayerControllers.Client.PostOrder(orderCheckMinorQuestAvailable, out ticket, this.OnMinorFactionQuestChecked);
            }
        }

        this.AgeTransform.ResetAllModifiers(true, false, true);
	}

	/// <summary>
	/// Resets modifiers, drops the empires and client, clears forceDisable, and unregisters any
	/// tutorial key, so that the button can be bound again from a clean state.
	/// </summary>
	public void Unbind()
	{
		this.AgeTransform.ResetAllModifiers(true, false, true);

		this.OtherEmpire = null;
		this.PlayerEmpire = null;
		this.forceDisable = false;
		this.Tooltip.ReleaseData();
		this.client = null;

		RemoveTutorialKeyIFN();
	}

	/// <summary>
	/// Expects Bind to have set both empires. The prerequisite check must run first because the
	/// Discard test, the tooltip and the button hint all read the failureInfos it fills.
	/// </summary>
	public void RefreshContent()
	{
		bool isEnabled = CheckPrerequisites();

		// A Discard failure hides the whole button and unregisters its tutorial key instead of
		// showing it disabled.
		if (FailureInfo.ContainsFlag(new StaticString("Discard"), failureInfos))
		{
			this.AgeTransform.Visible = false;

			RemoveTutorialKeyIFN();

			return;
		}
		else
		{
			this.AgeTransform.Visible = true;
		}
		AddTutorialKeyIFN();

        var missionAction = EmpireDiplomaticActionDefinition as AskForMinorQuestEmpireActionDefinition;

        Quest quest = null;
        if (missionAction != null)
        {
            quest = missionAction.GetQuestInProgress(this.PlayerEmpire, OtherEmpire as MinorEmpire);
        }

        // While a quest is in progress the button shows that quest's title, objective and image,
        // and the quest button opens it.
        QuestButton.Visible = quest != null;
        if (quest != null)
        {
            var guiQuest = new GuiQuest(quest);
            TitleLabel.Text = guiQuest.Title;
            guiQuest.SetupObjectiveTitle(quest.GetCurrentStep().GetOwnObjectiveSet(), null, DescriptionLabel, null, false, true);
            // Reserves room for the quest button on the right: a button 40 wide with a margin of 5
            // gives a description margin of 40 + 5 * 2 = 50.
            DescriptionLabel.AgeTransform.PixelMarginRight = QuestButton.AgeTransform.Width + QuestButton.AgeTransform.PixelMarginRight * 2;
            ActionImage.Image = guiQuest.GetImage(Gui.ImageSize.Quest);
        }
        else
        {
            TitleLabel.Text = Gui.GetTitle(this.EntityActionDefinitionName);
            DescriptionLabel.Text = Gui.Localize(Gui.GetDescription(this.EntityActionDefinitionName), this.EmpireDiplomaticActionDefinition.GetAdditionalInfo(PlayerEmpire, OtherEmpire));
            // Without a quest only the button's margin is kept, because the quest button is
            // hidden.
            DescriptionLabel.AgeTransform.PixelMarginRight = QuestButton.AgeTransform.PixelMarginRight;
            ActionImage.Image = Gui.GetTexture(this.EntityActionDefinitionName, Gui.ImageSize.Large);
        }

		ICost[] allCosts = this.EmpireDiplomaticActionDefinition.GetAllCosts(OtherEmpire as MinorEmpire);

		KeyValuePair<StaticString, object>[] costInterpreterVariables = null;
		EmpireDiplomaticActionDynamicCostDefinition empireDiplomaticActionDynamicCostDefinition = (EmpireDiplomaticActionDefinition as EmpireDiplomaticActionDynamicCostDefinition);
		if (empireDiplomaticActionDynamicCostDefinition != null)
		{
			// Only dynamic-cost definitions supply interpreter variables; for other definitions
			// null is passed to the cost formatter.
			costInterpreterVariables = empireDiplomaticActionDynamicCostDefinition.GetCostInterpreterVariables(OtherEmpire as MinorEmpire, PlayerEmpire as MajorEmpire, costInterpreterVariables);
		}

		this.CostLabel.Text = Gui.FormatCosts(this.EmpireDiplomaticActionDefinition, PlayerEmpire, costInterpreterVariables, allCosts, 1f, null, Gui.Rounding.None);

		// An empty formatted cost means the action is free, so the label shows the free-cost text
		// instead.
		if (this.CostLabel.Text == string.Empty)
		{
			this.CostLabel.Text = Gui.Localize(EmpireActionButtonMinorDiplomacy.FreeCostLocalization);
		}
		this.CostGroup.ArrangeChildren(false);

		this.PoliticalImpact.Bind(string.Empty, new GuiEntityAction(this.EmpireDiplomaticActionDefinition, GuiEntityAction.ActionCategory.CategoryEmpireAction, null), null);
		PoliticalImpact.AgeTransform.ArrangeChildren(false);
		// After binding, the political impact panel's own visibility decides whether the
		// placeholder group is shown in its place.
		NoPoliticalImpactGroup.Visible = !PoliticalImpact.AgeTransform.Visible;
		NoPoliticalImpactGroup.ArrangeChildren(false);

		string additionalTooltip = string.Empty;

		// Special warning for assimilation overcolonization
		if (this.EmpireDiplomaticActionDefinition is AssimilateEmpireActionDefinition)
		{
			int overcolonizationThreshold = (int)this.PlayerEmpire.GetPropertyValue(SimulationProperties.Empire.OverColonizationThreshold);
			int systemCount = (int)this.PlayerEmpire.GetPropertyValue(SimulationProperties.Empire.SystemCount);
			// The constant is negated for display: a constant of -2 gives a penalty of 2. All
			// three property values are truncated by the int casts.
			int overcolonizationPenality = (int)this.PlayerEmpire.GetPropertyValue(SimulationProperties.Empire.OverColonizationConstant) * -1;
			// The warning appears once the system count reaches the threshold; a threshold of 5
			// with 5 systems already triggers it.
			if (systemCount >= overcolonizationThreshold)
			{
				additionalTooltip = Gui.Localize("%OverColonizationAssimilationWarningDescription", Gui.HighlightText(overcolonizationPenality.ToString()));
			}
		}

		if (failureInfos.Count > 0)
		{
			// Failure details are merged into any overcolonization warning, so both can appear in
			// one tooltip.
			additionalTooltip = Gui.FormatFailureInfos(additionalTooltip, failureInfos, Gui.Rounding.None);
		}
		this.Tooltip.Content = additionalTooltip;

		Gui.FormatButtonHint(this.Button.AgeTransform, failureInfos);
		this.Button.Enable = isEnabled;
		// The hint button replaces the disabled state, so it is visible exactly when the main
		// button is disabled.
		this.HintButton.Visible = !isEnabled;
	}

	/// <summary>
	/// Rebuilds the context and checks it again at click time, because the state may have changed
	/// since the last refresh; a null context does nothing.
	/// </summary>
	protected virtual void StartEntityAction()
	{
		var context = EmpireDiplomaticActionDefinition.BuildEntityActionContext(PlayerEmpire, OtherEmpire);

		if (context != null)
		{
			if (EmpireDiplomaticActionDefinition.CanBeExecuted(PlayerEmpire, context))
			{
				// A single-use action sets forceDisable before the order is posted, so the next
				// refresh shows it disabled without waiting for the server.
				if (EmpireDiplomaticActionDefinition.CanBeExecutedMultipleTimes(context) == false)
				{
					forceDisable = true;
				}

				IPlayerControllerRepositoryService playerControllerRepositoryService = Services.GetService<IPlayerControllerRepositoryService>();
				Game.AssertNotNull(playerControllerRepositoryService);

				Ticket ticket;
				Order order = new OrderEntityAction(PlayerEmpire.Index, EmpireDiplomaticActionDefinition, PlayerEmpire, context);
				// OnOrderEntityActionProcessed tells the client once the order has been processed.
				playerControllerRepositoryService.ActivePlayerController.PostOrder(order, out ticket, OnOrderEntityActionProcessed);

				Gui.PlaySound(0xe617cbf9);

				if (EmpireDiplomaticActionDefinition.HidePanelOnClick == true)
				{
					Gui.GuiService.HideWindow<MinorFactionDiplomacyModalWindow>();
				}
			}
			else
			{
				// When the action can no longer run, the whole enable group is disabled at once
				// rather than waiting for a refresh.
				this.EnableGroup.Enable = false;
			}
		}
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// Returns false at the first failing check, in this order: the definition's own conditions, a
	/// home system, then forceDisable. Only the first two checks and the ask-for-quest case record
	/// a failure reason.
	/// </summary>
	private bool CheckPrerequisites()
	{
		failureInfos.Clear();

		EntityActionContext context = EmpireDiplomaticActionDefinition.BuildEntityActionContext(PlayerEmpire, OtherEmpire);
		if (EmpireDiplomaticActionDefinition.CanBeExecuted(PlayerEmpire, context, failureInfos) == false)
		{
			return false;
		}

		var agency = PlayerEmpire.GetAgency<DepartmentOfTheInterior>();
		Gui.AssertNotNull(agency);
		if (agency.HomeSystemNode == null)
		{
			FailureInfo.Add(FailureFlags.NoHomeSystemForAction, failureInfos);
			return false;
		}

		if (EntityActionDefinitionName == AskForMinorQuestActionName && forceDisable)
		{
			FailureInfo.Add(FailureFlags.NoMinorFactionQuestAvailable, failureInfos);
			return false;
		}

		if (forceDisable)
		{
			return false;
		}
		return true;
	}

	private void AddTutorialKeyIFN()
	{
		if (!string.IsNullOrEmpty(this.tutorialKey))
		{
			return;
		}

		ITutorialManagementService service = Services.GetService<ITutorialManagementService>();
		Gui.AssertNotNull(service);

		// The key is built from the action definition name, so each action type uses its own
		// tutorial key.
		this.tutorialKey = string.Format("MinorEmpireDiplomacyButton_{0}", this.EntityActionDefinitionName);
		service.AddKey(this.tutorialKey);
	}

	private void RemoveTutorialKeyIFN()
	{
		if (string.IsNullOrEmpty(this.tutorialKey))
		{
			return;
		}

		ITutorialManagementService service = Services.GetService<ITutorialManagementService>();
		Gui.AssertNotNull(service);

		service.RemoveKey(this.tutorialKey);
		this.tutorialKey = null;
	}
	#endregion

	#region Callbacks
	/// <summary>
	/// Starts the click modifiers. If the action's GUI element has a confirmation message, the
	/// action starts only after OnConfirmClick receives Ok; otherwise it starts at once.
	/// </summary>
	private void OnClickCb(GameObject obj = null)
	{
		this.AgeTransform.StartAllModifiers(true, false);

		EmpireActionGuiElement empireActionGuiElement = Gui.GetGuiElement(this.EntityActionDefinitionName) as EmpireActionGuiElement;
		if (empireActionGuiElement != null && string.IsNullOrEmpty(empireActionGuiElement.ConfirmationMessage) == false)
		{
			Gui.GuiService.ShowMessage(Gui.Localize(empireActionGuiElement.ConfirmationMessage), MessageBoxType.IMPORTANT, new MessageBoxResultEventArgs.EventHandler(OnConfirmClick), "%MessageBoxConfirmationTitle", "%MessageBoxValidateTitle", "%MessageBoxCancelTitle");
		}
		else
		{
			StartEntityAction();
		}
	}

	private void OnHintCb(GameObject obj = null)
	{
		// Does nothing unless a hint is active on the main button; a hint that activates closes
		// the window through the client.
		if (!Gui.IsHintActive(this.Button.AgeTransform))
		{
			return;
		}
		if (Gui.ActivateHint(this.Button.AgeTransform))
		{
			this.client.SendMessage("OnCloseCb");
		}
	}

	/// <summary>
	/// Reached from the quest button, which RefreshContent shows only when the definition is an
	/// ask-for-quest action with a quest in progress. It opens the narrative screen on that quest
	/// and hides the diplomacy window.
	/// </summary>
	private void OnQuestButtonCb(GameObject obj = null)
	{
        var missionAction = EmpireDiplomaticActionDefinition as AskForMinorQuestEmpireActionDefinition;

        var quest = missionAction.GetQuestInProgress(this.PlayerEmpire, OtherEmpire as MinorEmpire);
        var narrativeScreen = Gui.GuiService.GetWindow<NarrativeScreen>(true);
        narrativeScreen.PreselectQuest(quest);

        Gui.GuiService.ShowWindow(narrativeScreen);
        Gui.GuiService.HideWindow<MinorFactionDiplomacyModalWindow>();
    }

	private void OnConfirmClick(object sender, MessageBoxResultEventArgs e)
	{
		if (e.Result == MessageBoxResult.Ok)
		{
			StartEntityAction();
		}
	}
	/// <summary>
	/// Only a processed order notifies the client, and only while the button is still bound.
	/// </summary>
	private void OnOrderEntityActionProcessed(object sender, TicketRaisedEventArgs e)
	{
		if (e.Result == PostOrderResponse.Processed && this.client != null)
		{
			this.client.SendMessage("OnEntityActionStartedCb", this);
		}
	}

	/// <summary>
	/// Disables the button unless the check was processed and reported an available quest; a failed
	/// or unexpected order also disables it. The client is asked to refresh only when the flag
	/// actually changes.
	/// </summary>
	private void OnMinorFactionQuestChecked(object sender, TicketRaisedEventArgs args)
	{
		var orderCheck = args.Order as OrderCheckIfMinorQuestAvailable;

        var oldForce = forceDisable;
        forceDisable = !(orderCheck != null && args.Result == PostOrderResponse.Processed && orderCheck.QuestAvailable);
        if (oldForce != forceDisable && client != null)
        {
            client.SendMessage("OnActionRefresh", this);
        }
	}
	#endregion
}
