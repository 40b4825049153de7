using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// What an income brings each turn: an amount of each of its resources.
/// </summary>
public class ResourceIncome {
	private readonly List<ResourceIncomeItem> items = new List<ResourceIncomeItem>();

	public ResourceIncome() {
		this.Items = this.items.AsReadOnly();
	}

	public ReadOnlyCollection<ResourceIncomeItem> Items { get; private set; }

	public void AddItem(ResourceIncomeItem item) {
		this.items.Add(item);
	}

	public void ClearItems() {
		this.items.Clear();
	}

	/// <summary>The income becomes the other's, times the percentage.</summary>
	public void Set(ResourceIncome other, float percentage) {
		this.items.Clear();
		foreach (ResourceIncomeItem item in other.items) {
			this.items.Add(new ResourceIncomeItem(item.ResourceDefinitionName, item.Amount * percentage));
		}
	}

	/// <summary>Adds the other's amounts, times the percentage, to those of the same resources, and its other resources as items.</summary>
	public void Add(ResourceIncome other, float percentage = 1f) {
		foreach (ResourceIncomeItem item in other.items) {
			ResourceIncomeItem existing = this.items.Find(candidate => candidate.ResourceDefinitionName == item.ResourceDefinitionName);
			if (existing != null) {
				existing.Amount += item.Amount * percentage;
			} else {
				this.items.Add(new ResourceIncomeItem(item.ResourceDefinitionName, item.Amount * percentage));
			}
		}
	}
}
