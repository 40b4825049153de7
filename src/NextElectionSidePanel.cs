/*
 * Shows the turns left before the bound senate's next election and the election actions its
 * government allows, as read-only toggles. It also offers an election survey paid for in empire
 * points. The survey cost comes from a formula in the runtime registry, tokenized once and
 * evaluated against the player's empire. The hasClickedThisTurn flag is shared by the button
 * refresh, the click handler and the turn state handler: a click or the end of a turn sets it and
 * disables the button, and the start of a turn clears it and enables the button again. Load and
 * Bind must both run before Refresh, which reads the action definitions and the senate.
 */
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NextElectionSidePanel : SidePanel
{
    private static readonly StaticString SurveyCostFormulaRegistryKey = "Gameplay/Empire/Agencies/DepartmentOfDomesticAffairs/SurveyCostFormula";
    /// <summary>
    /// Any government whose definition name contains this text gets no survey button.
    /// </summary>
    private static readonly StaticString GovernmentWithoutSurvey = "Dictatorship";

    public AgePrimitiveLabel TurnsBeforeNextElectionLabel;
    public AgeTransform ElectionActionsGroup;
    public AgePrimitiveLabel ElectionActionsNoneLabel;
    public AgeTransform ElectionActionsTable;
    public Transform ElectionActionPrefab;
    public AgeTransform SurveyButton;
    public AgePrimitiveLabel SurveyLabel;
    /// <summary>
    /// Static, so the formula tokens are built once and shared by every instance of this panel.
    /// </summary>
    private static object[] surveyCostFormulaTokens;
    private Amplitude.Unity.Framework.InterpreterContext interpreterContext = new Amplitude.Unity.Framework.InterpreterContext();
    private ElectionActionDefinition[] electionActionDefinitions;
    private List<ElectionActionDefinition> filteredActions;
    /// <summary>
    /// Cost computed by the last RefreshSurveyButton; a click charges exactly this value.
    /// </summary>
    private float surveyCost;
    
    private IEndTurnService privateEndTurnService;

    /// <summary>
    /// Set by a survey click or by the end of a turn, and cleared when a turn begins.
    /// </summary>
    private bool hasClickedThisTurn;

    public Senate Senate { get; private set; }

    private IEndTurnService EndTurnService
    {
        get { return this.privateEndTurnService; }
        set
        {
            if (this.privateEndTurnService != null)
            {
                this.privateEndTurnService.GameClientStateChange -= EndTurnService_GameClientStateChange;
            }

            this.privateEndTurnService = value;

            if (this.privateEndTurnService != null)
            {
                this.privateEndTurnService.GameClientStateChange += EndTurnService_GameClientStateChange;
            }
        }
    }

    public override void Load()
    {
        base.Load();
        IDatabase<ElectionActionDefinition> database = Databases.GetDatabase<ElectionActionDefinition>(false);
        if (database != null)
        {
            this.electionActionDefinitions = database.GetValues();
        }
    }

    public override void Unload()
    {
        this.electionActionDefinitions = null;
        base.Unload();
    }

    public void Bind(Senate senate)
    {
        this.Senate = senate;
        this.EndTurnService = Services.GetService<IEndTurnService>();
    }

    public void Unbind()
    {
        this.Senate = null;
        this.EndTurnService = null;
    }

    protected override void Refresh()
    {
        base.Refresh();
        Senate.ElectionInfo nextElectionInfo = this.Senate.GetNextElectionInfo();
        // For example, an election on turn 30 seen on turn 27 gives 3 and the count text; seen on
        // turn 30 or later it gives the next-turn text.
        int turnsLeft = nextElectionInfo.Turn - Gui.Game.Turn;
        if (turnsLeft > 0)
        {
            this.TurnsBeforeNextElectionLabel.Text = Gui.Localize("%TurnsBeforeNextElectionTitle", new object[]
            {
                nextElectionInfo.Turn - Gui.Game.Turn
            });
        }
        else
        {
            this.TurnsBeforeNextElectionLabel.Text = Gui.Localize("%TurnsBeforeNextElectionNextTurnTitle");
        }
        // Only the election actions that the current government's definition allows are listed.
        this.filteredActions = GovernmentItem.FilterElectionActionsOfGovernment(this.Senate.Government.Definition, this.electionActionDefinitions);
        if (this.filteredActions.Count > 0)
        {
            this.ElectionActionsTable.Visible = true;
            this.ElectionActionsNoneLabel.Visible = false;
            this.ElectionActionsTable.ReserveChildren(this.filteredActions.Count, this.ElectionActionPrefab, "Item");
            this.ElectionActionsTable.RefreshChildrenIList<ElectionActionDefinition>(this.filteredActions, new AgeTransform.RefreshTableItem<ElectionActionDefinition>(this.SetupElectionAction));
            this.ElectionActionsTable.ArrangeChildren(false);
        }
        else
        {
            this.ElectionActionsTable.Visible = false;
            this.ElectionActionsNoneLabel.Visible = true;
        }
        this.ElectionActionsGroup.ArrangeChildren(false);
        this.RefreshSurveyButton();
        this.ContentGroup.ArrangeChildren(false);
        base.AgeTransform.Height = this.ContentGroup.Height;
    }

    private void SetupElectionAction(AgeTransform tableItem, ElectionActionDefinition electionActionDefinition, int index)
    {
        ElectionActionToggle component = tableItem.GetComponent<ElectionActionToggle>();
        if (component != null)
        {
            component.Bind(electionActionDefinition, this.Senate.Empire, base.gameObject);
            // The toggles are bound off and disabled, so the list only displays the actions.
            component.Toggle.State = false;
            component.Toggle.Enable = false;
        }
    }

    private float ComputeSurveyCost()
    {
        string formula = Amplitude.Unity.Runtime.Runtime.Registry.GetValue<string>(NextElectionSidePanel.SurveyCostFormulaRegistryKey);
        // The formula is tokenized into reverse Polish notation on the first call only; later
        // calls reuse the stored tokens.
        if (surveyCostFormulaTokens == null)
        {
            surveyCostFormulaTokens = Interpreter.TokenizeToReversePolishNotation(formula);
        }
        // Before each evaluation, inside a lock on the context, the context is cleared and given
        // the player's empire simulation object under the context name.
        lock (interpreterContext)
        {
            interpreterContext.Clear();
            interpreterContext.Register(InterpreterContext.ContextName, Gui.PlayerEmpire.SimulationObject);
            try
            {
                return (float)Interpreter.Execute(surveyCostFormulaTokens, interpreterContext);
            }
            catch (Exception exception)
            {
                // A failed evaluation is logged and the cost falls back to 0.
                Game.LogException(exception);
            }
        }
        return 0.0f;
    }

    private void RefreshSurveyButton()
    {
        bool surveyAvailable = !this.Senate.Government.Definition.Name.ToString().Contains(GovernmentWithoutSurvey);
        this.SurveyButton.Visible = surveyAvailable;
        // The tooltip data is released before the content is rewritten below.
        this.SurveyButton.AgeTooltip.ReleaseData();
        if (surveyAvailable)
        {
            this.surveyCost = this.ComputeSurveyCost();
            this.SurveyLabel.Text = Gui.Localize("%SenateScreenSurveyLabelText", new object[]
            {
                surveyCost.ToString()
            });
            DepartmentOfTheTreasury agency = Gui.PlayerEmpire.GetAgency<DepartmentOfTheTreasury>();
            float empirePoints = 0f;
            agency.TryGetResourceStockValue(Gui.PlayerEmpire.SimulationObject, DepartmentOfTheTreasury.Resources.EmpireEmpirePoint, out empirePoints, false);
            // Until the survey is made this turn or the turn is ended, the button is checked
            // against the empire point stock; after, it keeps the once-per-turn tooltip.
            if (!this.hasClickedThisTurn)
            {
                // For example, 120 empire points against a cost of 150 disables the button with a
                // cannot-afford failure of 150 in the tooltip; 150 points or more enables it with
                // no failure.
                bool canAfford = empirePoints >= surveyCost;
                this.SurveyButton.Enable = canAfford;
                FailureInfo failureInfo = canAfford ? null : new FailureInfo(FailureFlags.CannotAffordEmpirePoints, surveyCost);
                this.SurveyButton.AgeTooltip.Content = Gui.FormatFailureInfo("%SenateScreenSurveyTooltip", failureInfo, Gui.Rounding.None);
            }
            else
            {
                FailureInfo failureInfo = this.SurveyButton.Enable ? null : new FailureInfo(FailureFlags.OnlyOncePerTurn, surveyCost);
                this.SurveyButton.AgeTooltip.Content = Gui.FormatFailureInfo("%SenateScreenSurveyTooltip", failureInfo, Gui.Rounding.None);
            }
        }
    }

    private void OnSurveyCb(object sender = null)
    {
        DepartmentOfDomesticAffairs agency = Gui.PlayerEmpire.GetAgency<DepartmentOfDomesticAffairs>();
        // The survey process coroutine runs to completion before the empire points are charged.
        Amplitude.Coroutine coroutine = Amplitude.Coroutine.StartCoroutine(agency.StartSurveyElectionProcess(), null);
        coroutine.RunUntilIsFinished();
        // Charges the displayed surveyCost, not a freshly computed one, by posting a negative
        // empire point transfer for the player's empire.
        OrderTransferResource order = new OrderTransferResource(Gui.PlayerEmpire.Index, DepartmentOfTheTreasury.Resources.EmpireEmpirePoint, -this.surveyCost);
        Gui.GetActivePlayerController().PostOrder(order);
        this.SurveyButton.Enable = false;
        hasClickedThisTurn = true;
    }

    private void EndTurnService_GameClientStateChange(object sender, GameClientStateChangeEventArgs e)
    {
        // At turn start the button is enabled and the flag cleared before RefreshSurveyButton,
        // which then checks the cost against the current stock again.
        if (e.GameClientStateType == typeof(GameClientState_Turn_Begin))
        {
            SurveyButton.Enable = true;
            hasClickedThisTurn = false;
            RefreshSurveyButton();
        }

        if (e.GameClientStateType == typeof(GameClientState_Turn_Finished))
        {
            SurveyButton.Enable = false;
            // Until the next turn begins, a refresh keeps the survey shut as once it is made.
            hasClickedThisTurn = true;
            // The tooltip states that the survey needs the main turn state.
            FailureInfo failureInfo = new FailureInfo(FailureFlags.NotInStateTurnMain);
            SurveyButton.AgeTooltip.Content = Gui.FormatFailureInfo("%SenateScreenSurveyTooltip", failureInfo, Gui.Rounding.None);
        }
    }
}
