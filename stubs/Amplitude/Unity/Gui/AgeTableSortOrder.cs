// Stand-in for the GUI framework's AgeTableSortOrder: the order in which a table lays its children.
namespace Amplitude.Unity.Gui {
	public enum AgeTableSortOrder {
		Ascending,
		Descending,
	}
}
