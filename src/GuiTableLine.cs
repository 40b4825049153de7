using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// A line of a GUI table: its data, and a cell for each column of its table, which shows the data's
/// property of the column's name. A click on a cell selects the line.
/// </summary>
public class GuiTableLine : GuiBehaviour {
	public Transform CellPrefab;

	private GuiTable table;

	public object Data { get; private set; }

	public GuiTableCell ClickedCell { get; private set; }

	public void Bind(GuiTable table, object data) {
		this.table = table;
		this.Data = data;
		this.Refresh();
	}

	public void Refresh() {
		string[] columns = this.table.TableGuiElement.Columns.Split(' ');
		this.AgeTransform.ReserveChildren(columns.Length, this.CellPrefab, "Cell");
		this.AgeTransform.RefreshChildrenArray(columns, (cell, column, index) => cell.GetComponent<GuiTableCell>().Label.Text = string.Format("{0}", this.Data.GetType().GetProperty(column).GetValue(this.Data)));
		this.AgeTransform.ArrangeChildren(false);
	}

	internal void Click(GuiTableCell cell) {
		this.ClickedCell = cell;
		this.table.Select(this);
	}
}
