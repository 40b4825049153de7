/*
 * Lists the inspected empire's current narrative events in a scrollable table, or shows a
 * placeholder group when there are none. Binding an empire hooks the quest repository's effect
 * changes and the empire's quest journal. Each Refresh reassigns CurrentEvents, which moves a log
 * handler onto just the quests being listed. Every handler only sets Dirty, and while no empire is
 * bound Refresh does nothing beyond the base call.
 */
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Simulation;
using System;
using System.Linq;
using UnityEngine;
public class NarrativeEventsSidePanel : SidePanel
{
    /// <summary>
    /// Height limit, before GUI upscaling, that caps the scroll view together with its own Y
    /// offset; see Refresh.
    /// </summary>
    public float MaxHeight = 512.0f;

    public AgeTransform NoActiveEventsGroup;
    public Transform ActiveEventItemPrefab;
    public AgeControlScrollView ActiveEventsScrollView;
    public AgeTransform ActiveEventsTable;

    private IQuestRepositoryService questRepositoryService;
    private QuestJournal questJournal;
    private Quest[] currentEvents;

    public Empire InspectedEmpire { get; private set; }

    private IQuestRepositoryService QuestRepositoryService
    {
        get { return this.questRepositoryService; }
        set
        {
            if (this.questRepositoryService != null)
            {
                this.questRepositoryService.QuestEffectsChanged -= QuestRepositoryService_QuestEffectsChanged;
            }

            this.questRepositoryService = value;
            if (this.questRepositoryService != null)
            {
                this.questRepositoryService.QuestEffectsChanged += QuestRepositoryService_QuestEffectsChanged;
            }
        }
    }

    private QuestJournal QuestJournal
    {
        get { return this.questJournal; }
        set
        {
            if (this.questJournal != null)
            {
                this.questJournal.JournalChange -= QuestJournal_JournalChange;
            }
            this.questJournal = value;
            if (this.questJournal != null)
            {
                this.questJournal.JournalChange += QuestJournal_JournalChange;
            }
        }
    }

    private Quest[] CurrentEvents
    {
        get { return this.currentEvents; }
        set
        {
            // Detaches the log handler from every quest of the old array, then attaches it to
            // every quest of the new one, so only the listed quests are watched; a null or empty
            // array attaches nothing.
            if (this.currentEvents != null && this.currentEvents.Length > 0)
            {
                for (int i = 0; i < this.currentEvents.Length; i++)
                {
                    var quest = this.CurrentEvents[i];
                    quest.LogChanged -= Quest_LogChanged;
                }
            }

            this.currentEvents = value;
            if (this.currentEvents != null && this.currentEvents.Length > 0)
            {
                for (int i = 0; i < this.currentEvents.Length; i++)
                {
                    var quest = this.CurrentEvents[i];
                    quest.LogChanged += Quest_LogChanged;
                }
            }
        }
    }

    public void BindInspectedEmpire(Empire empire)
    {
        this.InspectedEmpire = empire;
        // The empire must not be null, as its index and agencies are read from it here and in
        // Refresh.
        this.QuestRepositoryService = Services.GetService<IQuestRepositoryService>();
        var departmentOfInternalAffairs = empire.GetAgency<DepartmentOfInternalAffairs>();
        // The journal is only replaced when the empire has an internal affairs department.
        if (departmentOfInternalAffairs != null)
        {
            this.QuestJournal = departmentOfInternalAffairs.QuestJournal;
        }
        this.Dirty = true;
    }

    public void UnbindInspectedEmpire()
    {
        this.QuestRepositoryService = null;
        this.InspectedEmpire = null;
        this.QuestJournal = null;
        this.CurrentEvents = null;

        // Refresh does no work while InspectedEmpire is null, so the existing event items are
        // unbound here directly.
        foreach (var item in this.ActiveEventsTable.GetChildren<ActiveEventItem>(true))
        {
            item.Unbind();
        }

        this.Dirty = true;
    }

    protected override void OnBeginShow(bool instant)
    {
        base.OnBeginShow(instant);
        // Each showing of the panel forces a rebuild of the list.
        this.Dirty = true;
    }

    protected override void Refresh()
    {
        base.Refresh();
        if (this.InspectedEmpire != null)
        {
            // A current event is listed if it awaits a choice, or if it has ongoing actions and
            // its definition is not hidden; a hidden event therefore shows only while it is in
            // choice.
            this.CurrentEvents = this.QuestRepositoryService.GetCurrentEvents(this.InspectedEmpire.Index).Where(quest =>quest.IsInChoice() || (quest.HasAnyOngoingActions() && !quest.QuestDefinition.Hidden)).ToArray();
            if (this.CurrentEvents != null && this.CurrentEvents.Length > 0)
            {
                this.NoActiveEventsGroup.Visible = false;
                this.ActiveEventsScrollView.AgeTransform.Visible = true;
                this.ActiveEventsTable.ReserveChildren(this.CurrentEvents.Length, this.ActiveEventItemPrefab, "ActiveEvent");
                this.ActiveEventsTable.RefreshChildrenArray(this.CurrentEvents, this.BindActiveEventItem);
                this.ActiveEventsTable.ArrangeChildren(false);

                // The scroll view is as tall as the table but no taller than the scaled MaxHeight
                // minus its own Y. For example, with MaxHeight 512, upscale factor 1 and Y 40 the
                // cap is 472: a table of 300 gives 300, and a table of 600 gives 472 and scrolls.
                this.ActiveEventsScrollView.AgeTransform.Height = Mathf.Min((MaxHeight * AgeUtils.CurrentUpscaleFactor()) - this.ActiveEventsScrollView.AgeTransform.Y, this.ActiveEventsTable.Height);
            }
            else
            {
                this.NoActiveEventsGroup.Visible = true;
                this.ActiveEventsScrollView.AgeTransform.Visible = false;
            }

            this.ContentGroup.ArrangeChildren(false);
            this.AgeTransform.Height = this.ContentGroup.Height;
        }
    }

    private void BindActiveEventItem(AgeTransform item, Quest quest, int index)
    {
        var activeEventItem = item.GetComponent<ActiveEventItem>();
        // Each item is bound to the quest, its current step and that step's own objective set.
        var step = quest.GetCurrentStep();
        var objectiveSet = step.GetOwnObjectiveSet();
        activeEventItem.Bind(quest, step, objectiveSet);
    }

    private void QuestJournal_JournalChange(object sender, QuestJournalChangeEventArgs e)
    {
        // Journal changes mark the panel dirty for the narrative events of this empire, such as one
        // that has just begun and that no quest log event of the listed events tells of.
        if (this.InspectedEmpire != null && e.Quest.Category == QuestDefinition.CategoryNarrativeEvent && e.Quest.EmpireIndex == this.InspectedEmpire.Index)
        {
            this.Dirty = true;
        }
    }

    private void Quest_LogChanged(Quest quest)
    {
        // Fires for any quest in CurrentEvents, since only those carry this handler.
        this.Dirty = true;
    }

    private void QuestRepositoryService_QuestEffectsChanged(object sender, EventArgs e)
    {
        this.Dirty = true;
    }
}
