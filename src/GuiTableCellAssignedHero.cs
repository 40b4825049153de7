/// <summary>
/// The cell of a table line that shows its garrison's hero; no hero leads a fleet in this game, so
/// no table shows one.
/// </summary>
public class GuiTableCellAssignedHero : GuiTableCell {
}
