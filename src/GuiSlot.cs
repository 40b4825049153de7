/*
 * Presents one ship design slot to the GUI, either empty or holding a module. The constructor
 * subscribes to the slot's ModuleBound event and runs the handler once, so GuiModule reflects the
 * module found on the ship's sections from the start. Title, description, image and tooltip class
 * switch between slot-level and module-level data depending on whether a module definition is
 * bound. Reset unsubscribes and drops both references, after which most members can no longer be
 * used. Cost text combines the module's costs, scaled by hull and slot multipliers, with the
 * slot's own costs.
 */
using Amplitude;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuiSlot : GuiWrapper, ISlotInfoProvider, IModuleEffectsProvider, IFinalCostsProvider
{
    private Ship ship;

    #region Constructor & Destructor

    /// <summary>
    /// The base name is the slot definition name, or the literal "null" when the slot has no
    /// definition.
    /// </summary>
    public GuiSlot(Ship ship, Slot slot)
        : base(slot.Definition != null ? slot.Definition.Name.ToString() : "null")
    {
        this.ship = ship;
        this.Slot = slot;
        this.Slot.ModuleBound += new EventHandler(Slot_OnSlotBound);
        // Called directly with null arguments so GuiModule is filled before any event fires; the
        // handler ignores its arguments.
        this.Slot_OnSlotBound(null, null);
    }

    ~GuiSlot()
    {
        Reset();
    }

    #endregion

    #region Properties

    public Slot Slot { get; private set; }
    public GuiModule GuiModule { get; private set; }

    /// <summary>
    /// An empty slot reports "CategorySlot"; an equipped one builds its key from the module
    /// category, for example "CategoryModule" followed by the category name.
    /// </summary>
    public override string Category
    {
        get {
            if (this.Slot.ModuleDefinition == null) {
                return "CategorySlot";
            }
            return "CategoryModule" + this.Slot.ModuleDefinition.Category.ToString();
        }
    }
    public override string Title {
        get {
            if (this.Slot.ModuleDefinition == null) {
                return Gui.GetTitle(this.Category);
            }
            return Gui.GetTitle(this.Slot.ModuleDefinition.Name);
        }
    }
    public override string Description {
        get {
            if (this.Slot.ModuleDefinition == null) {
                return Gui.GetDescription(this.Category);
            }
            return Gui.GetDescription(this.Slot.ModuleDefinition.Name);
        }
    }
    public override string TooltipClass
    {
        get {
            if (this.Slot.ModuleDefinition == null) {
                return "ShipSlot";
            }
            return "ShipSlotEquiped";
        }
    }

    /// <summary>
    /// Each restricted category gets the same "CategoryModule" prefix as Category so the keys line
    /// up; null means the slot has no restrictions.
    /// </summary>
    public string[] ModuleTypeRestrictions {
        get {
            if (this.Slot.Definition.RestrictedModuleCategories != null && this.Slot.Definition.RestrictedModuleCategories.Length > 0) {
                string[] restrictions = new string[this.Slot.Definition.RestrictedModuleCategories.Length];
                for (int i = 0; i < this.Slot.Definition.RestrictedModuleCategories.Length; i++) {
                    restrictions[i] = "CategoryModule" + this.Slot.Definition.RestrictedModuleCategories[i];
                }
                return restrictions;
            }
            return null;
        }
    }

    public bool IsLarge {
        get { return this.Slot.Definition.IsLargeSlot; }
    }

    public bool IsSymetrical {
        // A slot counts as symmetrical when at least one editing listener is attached to it.
        get { return this.Slot.EditingListeners != null && this.Slot.EditingListeners.Length > 0; }
    }

    public bool ShowPositionMarker {
        get { return this.Slot.Definition.ShowPositionMarker; }
    }

    public float PositionMarkerAngle {
        get { return this.Slot.Definition.PositionMarkerAngle; }
    }

    public float Multiplier {
        get { return this.Slot.Definition.EffectMultiplier; }
    }

    public string SpecialCost {
        get {
            // Only the first cost in the array is formatted, because the loop returns on its first
            // pass; with no costs the result is an empty string.
            if (this.Slot.Definition.Costs != null) {
                for (int i = 0; i < this.Slot.Definition.Costs.Length; i++) {
                    ICost cost = this.Slot.Definition.Costs[i];
                    return Gui.FormatCost(cost, Gui.PlayerEmpire, null, true, Gui.Rounding.None);
                }
            }
            return string.Empty;
        }
    }

    public List<ModuleDefinition.DescriptorEffectProviderWithCategory> CategorizedSimulationDescriptors {
        get {
            if (this.Slot.ModuleDefinition != null) {
                return this.Slot.ModuleDefinition.CategorizedSimulationDescriptorsToDisplay;
            }
            return null;
        }
    }

    public ModuleCategory ModuleCategory {
        get {
            return this.GuiModule.ModuleCategory;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Removing the handler before clearing Slot matters: the event would otherwise keep this
    /// wrapper reachable and keep updating it.
    /// </summary>
    public void Reset()
    {
        if (this.Slot != null)
        {
            this.Slot.ModuleBound -= new System.EventHandler(this.Slot_OnSlotBound);
            this.Slot = null;
        }
        this.GuiModule = null;
    }

    /// <summary>
    /// Re-runs the module search on demand, for cases where the ship's modules change without the
    /// slot raising ModuleBound.
    /// </summary>
    public void ForceRefreshModule()
    {
        this.Slot_OnSlotBound(null, null);
    }

    public string GetFinalCostsString(ICostResolutionContext costResolutionContext) {
        // Module costs are scaled by hull times slot multiplier; for example a hull factor 1.5 and
        // a slot factor 0.8 give 1.2, and a slot with no definition counts as 1.
        float modulesCostMultiplierModificator = this.ship.ShipDesign.Hull.ModuleCostMultiplier * (this.Slot.Definition != null ? this.Slot.Definition.ModuleCostMultiplier : 1f);
        List<ICost> costs = new List<ICost>();
        List<float> multipliers = new List<float>();
        if (this.Slot.ModuleDefinition != null && this.Slot.ModuleDefinition.Costs != null) {
            CostHelper.AddCosts(this.Slot.ModuleDefinition.Costs, ref costs);

            // multipliers is kept index-aligned with costs: each entry AddCosts appended gets the
            // module factor, for example [1.2, 1.2] after two module costs.
            for (int i = multipliers.Count; i < costs.Count; i++) {
                multipliers.Add(modulesCostMultiplierModificator);
            }
        }

        if (this.Slot.Definition != null && this.Slot.Definition.Costs != null) {
            CostHelper.AddCosts(this.Slot.Definition.Costs, ref costs);

            // The slot's own costs are appended after the module costs at factor 1, so the list
            // above would become [1.2, 1.2, 1.0].
            for (int i = multipliers.Count; i < costs.Count; i++) {
                multipliers.Add(1.0f);
            }
        }
        return Gui.FormatCosts(this.Slot.ModuleDefinition, costResolutionContext, null, costs.ToArray(), 1f, multipliers, Gui.Rounding.None);
    }

    #endregion

	#region GuiWrapper

    /// <summary>
    /// An empty slot uses the base wrapper image; an equipped slot shows the module's texture at
    /// the requested size.
    /// </summary>
    public override Texture2D GetImage(StaticString size) {
        if (this.Slot.ModuleDefinition == null) {
            return base.GetImage(size);
        }
        return Gui.GetTexture(this.Slot.ModuleDefinition.Name, size);
    }

	#endregion
	#region ModuleWrapper
	public float GetPropertyValue(StaticString propertyName) {
		return this.GuiModule.GetPropertyValue(propertyName);
	}

	/// <summary>
	/// Unlike GetPropertyValue, this tolerates an empty slot and reports false.
	/// </summary>
	public bool HasDescriptor(StaticString name) {
		if (this.GuiModule != null) {
			return this.GuiModule.HasDescriptor(name);
		}
		return false;
	}

	public bool IsWeaponOrSquadronOnly() {
		// A slot without restrictions (a null array) is not; one entry must be Weapon or Squadron,
		// two must be exactly Weapon and Squadron.
		ModuleCategory[] categories = this.Slot.Definition.RestrictedModuleCategories;
		if (categories == null) {
			return false;
		}
		if (categories.Length == 1) {
			return categories[0] == ModuleCategory.Weapon || categories[0] == ModuleCategory.Squadron;
		}
		// With two entries both must be present, so [Weapon, Weapon] yields false; an empty array
		// falls through to the final false.
		if (categories.Length == 2) {
			bool hasWeapon = false;
			bool hasSquadron = false;
			for (int i = 0; i < categories.Length; i++) {
				ModuleCategory moduleCategory = categories[i];
				if (moduleCategory == ModuleCategory.Weapon) {
					hasWeapon = true;
				} else if (moduleCategory == ModuleCategory.Squadron) {
					hasSquadron = true;
				}
			}
			return hasWeapon && hasSquadron;
		}
		return false;
	}
    #endregion

    #region Event Handlers

    /// <summary>
    /// Clears GuiModule first, so a slot whose module is no longer found on any section ends up
    /// empty.
    /// </summary>
    private void Slot_OnSlotBound(object sender, EventArgs args)
    {
        this.GuiModule = null;
        for (int i = 0; i < this.ship.Sections.Length; i++)
        {
            ShipSection section = this.ship.Sections[i];
            for (int j = 0; j < section.Modules.Count; j++) {
                Module module = section.Modules[j];
                if (module.Slot == this.Slot) {
                    this.GuiModule = GuiModule.Create(module, false);
                    // The break only leaves the module loop of the current section; later sections
                    // are still scanned, and a later match would replace this wrapper.
                    break;
                }
            }
        }
    }
    #endregion
}
