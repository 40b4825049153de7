using System;
using System.Collections.Generic;
using System.Linq;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Runtime;

/// <summary>
/// An empire's deck of battle plans, from which its fleets choose their plans in battle: a slot
/// filled with each plan of the encounter play datatable. Changing the deck costs the cost that the
/// registry gives; the deck tells of its changes.
/// </summary>
public class EncounterPlayDeck {
	public const string ChangeCostRegistryPath = "Gameplay/Empire/Agencies/DepartmentOfDefense/PlayDeckChangeCost";

	public EncounterPlayDeck() {
		this.Slots = Databases.GetDatabase<EncounterPlayDefinition>().GetValues().Select(play => new EncounterPlayDeckSlot(play)).ToArray();
		this.Costs = new ICost[] { new EntityActionCost { ResourceName = Runtime.Registry.GetValue<string>(EncounterPlayDeck.ChangeCostRegistryPath + "/ResourceName"), Value = Runtime.Registry.GetValue<float>(EncounterPlayDeck.ChangeCostRegistryPath + "/Value") } };
	}

	public event EventHandler<EncounterPlayDeckUnlockedSlotsCountChangedEventArgs> UnlockedSlotsCountChanged;

	public event EventHandler<EventArgs> PlayDeckChanged;

	public EncounterPlayDeckSlot[] Slots { get; private set; }

	public ICost[] Costs { get; private set; }

	/// <summary>The plans of the filled slots.</summary>
	public List<EncounterPlayDefinition> Plays {
		get { return this.Slots.Where(slot => slot.State == EncounterPlayDeckSlot.SlotState.Filled).Select(slot => slot.Play).ToList(); }
	}
}
