/*
 * Shows a colonized star system's population state in a side panel: growth gauge, population
 * details, migration counters, happiness and rebellion groups. Bind stores the star system node
 * and colonized system, and the property setters hook their change events so that any change sets
 * Dirty; Unbind unhooks them and clears the child widgets. Refresh fills every widget, resizes the
 * panel to its content and keeps two tutorial keys in step with the system's rebellion value and
 * happiness status. The two keys are held in fields so a later Refresh or Unbind can remove the
 * exact key that was added.
 */
#region Using Directives

using UnityEngine;

using Amplitude;
using Amplitude.Interop;
using Amplitude.Graphics;
using Amplitude.Graphics.Camera;
using Amplitude.Graphics.Content;
using Amplitude.Graphics.Maps;
using Amplitude.Graphics.Overlays;
using Amplitude.Graphics.Paths;
using Amplitude.Graphics.Scene;
using Amplitude.Graphics.Settings;
using Amplitude.Graphics.Walls;
using Amplitude.Mathematics;
using Amplitude.Mathematics.Intersection;
using Amplitude.Unity;
using Amplitude.Unity.Audio;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Session;
using Amplitude.Unity.Simulation;
using Amplitude.Unity.Xml;
using Amplitude.Unity.Xml.Parsers;

#endregion

public class ColonyPopulationSidePanel : SidePanel
{
    #region Serialized

    /// <summary>
    /// Bound in Bind and refreshed inside this panel's Refresh, so its contents follow the same
    /// Dirty cycle as the rest of the panel.
    /// </summary>
    public StarSystemPopulationDetails StarSystemPopulationDetails;
    /// <summary>
    /// Rebound to the colonized system on every Refresh and unbound in Unbind.
    /// </summary>
    public GrowthCircularGaugeItem GrowthGaugeItem;
    // migration
    public AgeTransform GrowthLine;
    /// <summary>
    /// Emigration, immigration and outpost groups are each shown or hidden by RefreshMigration;
    /// GrowthLine is visible only while at least one of them is.
    /// </summary>
    public AgeTransform EmigrationGroup;
    public AgePrimitiveLabel EmigrationLabel;
    public AgeTransform ImmigrationGroup;
    public AgePrimitiveLabel ImmigrationLabel;
    public AgeTransform OutpostsGroup;
    public AgePrimitiveLabel OutpostsLabel;
    // happiness
    public HappinessSidePanelItem HapinessGroup;
    public RebellionGroup RebellionGroup;
    #endregion
    /// <summary>
    /// Backing field for StarSystemNode; written only through the setter so the Refreshed
    /// subscription always follows the stored node.
    /// </summary>
    private StarSystemNode privateStarSystemNode = null;
    /// <summary>
    /// Backing field for ColonizedStarSystem; the setter moves both event subscriptions when it
    /// changes.
    /// </summary>
    private ColonizedStarSystem privateColonizedStarSystem = null;
    /// <summary>
    /// Held as a weak reference and looked up again whenever it is null or its target is gone.
    /// </summary>
    private Amplitude.WeakReference<IColonizedStarSystemRepositoryService> colonizedStarSystemRepo;

    /// <summary>
    /// Tutorial key added while the system's rebellion value is above zero; null means no key is
    /// registered.
    /// </summary>
    private string rebellionTutorialKey = null;
    /// <summary>
    /// Tutorial key built from the current happiness status name; kept so it can be removed when
    /// the status changes or the panel is unbound.
    /// </summary>
    private string happinessTutorialKey = null;

    public StarSystemNode StarSystemNode
    {
        get
        {
            return this.privateStarSystemNode;
        }
        // Unsubscribes from the old node before storing the new one, so a replaced node can no
        // longer mark this panel dirty and rebinding never stacks handlers.
        private set
        {
            if (this.privateStarSystemNode != null)
            {
                this.privateStarSystemNode.Refreshed -= this.ColonizedStarSystem_Refreshed;
            }
            this.privateStarSystemNode = value;
            if (this.privateStarSystemNode != null)
            {
                this.privateStarSystemNode.Refreshed += this.ColonizedStarSystem_Refreshed;
            }
        }
    }

    public ColonizedStarSystem ColonizedStarSystem
    {
        get
        {
            return this.privateColonizedStarSystem;
        }
        // Both Refreshed and OnRebellionValueChanged lead to the same handler, so either event
        // sets Dirty; the old system is unhooked first for the same reason as the node setter.
        private set
        {
            if (this.privateColonizedStarSystem != null)
            {
                this.privateColonizedStarSystem.Refreshed -= this.ColonizedStarSystem_Refreshed;
                this.privateColonizedStarSystem.OnRebellionValueChanged -= this.ColonizedStarSystem_Refreshed;
            }
            this.privateColonizedStarSystem = value;
            if (this.privateColonizedStarSystem != null)
            {
                this.privateColonizedStarSystem.Refreshed += this.ColonizedStarSystem_Refreshed;
                this.privateColonizedStarSystem.OnRebellionValueChanged += this.ColonizedStarSystem_Refreshed;
            }
        }
    }

    private IColonizedStarSystemRepositoryService ColonizedStarSystemRepository
    {
        get
        {
            // Re-fetches when the service was never resolved or the weakly held target has been
            // collected, then asserts that the new lookup succeeded.
            if (this.colonizedStarSystemRepo == null || this.colonizedStarSystemRepo.Target == null)
            {
                this.colonizedStarSystemRepo = Services.GetServiceWeakRef<IColonizedStarSystemRepositoryService>();
                Gui.AssertNotNull(this.colonizedStarSystemRepo);
                Gui.AssertNotNull(this.colonizedStarSystemRepo.Target);
            }
            return this.colonizedStarSystemRepo.Target;
        }
    }

    public void Bind(StarSystemNode starSystemNode, ColonizedStarSystem colonizedStarSystem)
    {
        // The node is asserted non-null while the colonized system is not; a null colonized system
        // makes Refresh log a warning and stop.
        Gui.AssertNotNull(starSystemNode);
        this.StarSystemNode = starSystemNode;
        this.ColonizedStarSystem = colonizedStarSystem;
        // Must come after ColonizedStarSystem is set, because the details widget is given the
        // property's value.
        this.StarSystemPopulationDetails.Bind(this.ColonizedStarSystem, this.StarSystemPopulationDetails.AgeTransform);
    }

    public void Unbind()
    {
        // Clearing the properties runs their setters, which remove the event subscriptions before
        // the child widgets are unbound.
        this.ColonizedStarSystem = null;
        this.StarSystemNode = null;
        this.StarSystemPopulationDetails.Unbind();
        this.GrowthGaugeItem.Unbind();

        // TUTORIAL check for Rebellion tutorial
        if(!string.IsNullOrEmpty(this.rebellionTutorialKey))
        {
            ITutorialManagementService tutoMan = Services.GetService<ITutorialManagementService>();
            Gui.AssertNotNull(tutoMan);
            tutoMan.RemoveKey(this.rebellionTutorialKey);
            this.rebellionTutorialKey = null;
        }
        // TUTORIAL check for happiness status tutorial
        if (!string.IsNullOrEmpty(this.happinessTutorialKey))
        {
            ITutorialManagementService tutoMan = Services.GetService<ITutorialManagementService>();
            Gui.AssertNotNull(tutoMan);
            tutoMan.RemoveKey(this.happinessTutorialKey);
            this.happinessTutorialKey = null;
        }

    }
    
    protected override void Refresh()
    {
        base.Refresh();
        // Both references are checked before any widget is touched; with either one null the panel
        // keeps its previous contents.
        if (this.StarSystemNode == null)
        {
            Gui.LogWarning("Trying to refresh SystemPopulationSidePanel without any StarSystemNode");
            return;
        }
        if (this.ColonizedStarSystem == null)
        {
            Gui.LogWarning("Trying to refresh SystemPopulationSidePanel without any ColonizedStarSystem");
            return;
        }
        this.GrowthGaugeItem.Bind(this.ColonizedStarSystem);
        this.StarSystemPopulationDetails.Refresh();
        // migration
        this.RefreshMigration();

        // happiness
        this.HapinessGroup.Refresh(this.ColonizedStarSystem);

        // rebellion
        this.RebellionGroup.Refresh(this.ColonizedStarSystem);

        // Children are arranged first so ContentGroup.Height is current; the panel height then
        // adds one vertical spacing scaled by the upscale factor, e.g. 200 + 4 × 1.5 = 206.
        ContentGroup.ArrangeChildren();
        this.AgeTransform.Height = this.ContentGroup.Height + this.ContentGroup.VerticalSpacing * Amplitude.Unity.Gui.AgeUtils.CurrentUpscaleFactor();

        // The rebellion key is added once when the rebellion value first goes above zero and
        // removed once it drops back to zero or below; the null check stops AddKey from repeating
        // on each refresh.
        if (this.ColonizedStarSystem.RebellionValue > 0f)
        {
            if (string.IsNullOrEmpty(this.rebellionTutorialKey))
            {
                // TUTORIAL check for Rebellion tutorial
                ITutorialManagementService tutoMan = Services.GetService<ITutorialManagementService>();
                Gui.AssertNotNull(tutoMan);
                this.rebellionTutorialKey = "ColonyPopulationSidePanel_Rebellion";
                tutoMan.AddKey(this.rebellionTutorialKey);
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(this.rebellionTutorialKey))
            {
                ITutorialManagementService tutoMan = Services.GetService<ITutorialManagementService>();
                Gui.AssertNotNull(tutoMan);
                tutoMan.RemoveKey(this.rebellionTutorialKey);
                this.rebellionTutorialKey = null;
            }
        }

        // check happiness status tutorial
        if (this.ColonizedStarSystem.CurrentHappinessStatus != null)
        {
            // The key is the class name, an underscore and the status name, e.g. a status named
            // Calm gives "ColonyPopulationSidePanel_Calm".
            var happinessKey = $"{nameof(ColonyPopulationSidePanel)}_{ this.ColonizedStarSystem.CurrentHappinessStatus.Name }";
            ITutorialManagementService tutoMan = Services.GetService<ITutorialManagementService>();
            Gui.AssertNotNull(tutoMan);
            // A key for a different status is removed before the new one is stored; the current
            // key is then passed to AddKey on every Refresh, including when it has not changed.
            if (!string.IsNullOrEmpty(this.happinessTutorialKey) && happinessKey != this.happinessTutorialKey)
            {
                tutoMan.RemoveKey(this.happinessTutorialKey);
                this.happinessTutorialKey = null;
            }
            this.happinessTutorialKey = happinessKey;
            tutoMan.AddKey(this.happinessTutorialKey);
        }
        else
        {
            if (!string.IsNullOrEmpty(this.happinessTutorialKey))
            {
                ITutorialManagementService tutoMan = Services.GetService<ITutorialManagementService>();
                Gui.AssertNotNull(tutoMan);
                tutoMan.RemoveKey(this.happinessTutorialKey);
                this.happinessTutorialKey = null;
            }
        }

    }

    private void RefreshMigration()
    {
        if (this.ColonizedStarSystem.IsPopulationEmigrating)
        {
            this.EmigrationGroup.Visible = true;
            int turnsBeforeMigrationDeparture = this.ColonizedStarSystem.TurnsBeforeMigrationDeparture;
            // Turns map to label text: 0 or less shows "- ", more than 99 shows "[infinite]",
            // anything else shows the number, e.g. 5 shows 5 and 150 shows "[infinite]".
            if (turnsBeforeMigrationDeparture <= 0)
            {
                this.EmigrationLabel.Text = Gui.Localize("%StarSystemSideEmigrationFormat", "- ");
            }
            else if (turnsBeforeMigrationDeparture > 99)
            {
                this.EmigrationLabel.Text = Gui.Localize("%StarSystemSideEmigrationFormat", "[infinite]");
            }
            else
            {
                this.EmigrationLabel.Text = Gui.Localize("%StarSystemSideEmigrationFormat", turnsBeforeMigrationDeparture);
            }
            // An emigrating system is expected to have a destination, because its localized name
            // goes into the tooltip.
            Gui.AssertNotNull(this.ColonizedStarSystem.MigrationDestinationSystem);
            this.EmigrationGroup.AgeTooltip.Content = Gui.Localize("%StarSystemSideEmigrationDescription", this.ColonizedStarSystem.MigrationDestinationSystem.LocalizedName);
        }
        else
        {
            this.EmigrationGroup.Visible = false;
        }

        if (this.ColonizedStarSystem.IsPopulationImmigrating)
        {
            this.ImmigrationGroup.Visible = true;
            // The label shows how many source systems there are, and the tooltip lists them in
            // ColonyInfoSidePanel's format.
            this.ImmigrationLabel.Text = this.ColonizedStarSystem.MigrationSourceSystems.Count.ToString();
            string immigrationList = ColonyInfoSidePanel.FormatSystemList(this.ColonizedStarSystem.MigrationSourceSystems);
            this.ImmigrationGroup.AgeTooltip.Content = Gui.Localize("%StarSystemSideImmigrationDescription", immigrationList);
        }
        else
        {
            this.ImmigrationGroup.Visible = false;
        }

        // Outposts are shown by count alone; no separate flag is checked.
        if (this.ColonizedStarSystem.OutpostMigrationDestinationSystems.Count > 0)
        {
            this.OutpostsGroup.Visible = true;
            this.OutpostsLabel.Text = this.ColonizedStarSystem.OutpostMigrationDestinationSystems.Count.ToString();
            string outpostsList = ColonyInfoSidePanel.FormatSystemList(this.ColonizedStarSystem.OutpostMigrationDestinationSystems);
            this.OutpostsGroup.AgeTooltip.Content = Gui.Localize("%StarSystemSideOutpostsDescription", outpostsList);
        }
        else
        {
            this.OutpostsGroup.Visible = false;
        }

        // Must run after all three groups have set their visibility.
        this.GrowthLine.Visible = (this.EmigrationGroup.Visible || this.ImmigrationGroup.Visible || this.OutpostsGroup.Visible);
    }

    private void StarSystemNode_Refreshed(object sender)
    {
        this.Dirty = true;
    }

    /// <summary>
    /// The setters attach this handler to the node's and the system's events; it only sets Dirty
    /// and leaves the redraw to Refresh.
    /// </summary>
    private void ColonizedStarSystem_Refreshed(object sender)
    {
        this.Dirty = true;
    }

    /// <summary>
    /// Applies only in god mode: a click adds 20 to the base happiness, or subtracts 20 while left
    /// Control is held, e.g. 50 becomes 70 or 30.
    /// </summary>
    private void OnHappinessGroupCb(GameObject obj = null)
    {
        // godmode allows +-20 happiness when clicking the happiness group
        if (GodGalaxyCursor.IsGuiInGodMode())
        {
            var happiness = this.ColonizedStarSystem.SimulationObject.GetPropertyBaseValue(SimulationProperties.StarSystem.Happiness);
            int sign = Input.GetKey(KeyCode.LeftControl) ? -1 : 1;
            happiness += 20 * sign;
            this.ColonizedStarSystem.SimulationObject.SetPropertyBaseValue(SimulationProperties.StarSystem.Happiness, happiness);
            // Refresh is called on the colonized system after its base value is written.
            this.ColonizedStarSystem.Refresh();
        }
    }

}
