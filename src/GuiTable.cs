using System;
using System.Collections.Generic;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// A table of the GUI: a line for each of its data, with a cell for each column of its table GUI
/// element. A click on a line selects it, and the table tells its client (OnLineSelection).
/// </summary>
public class GuiTable : GuiBehaviour {
	public AgeTransform LinesTable;

	public Transform LinePrefab;

	private GameObject client;

	public TableGuiElement TableGuiElement { get; private set; }

	public GuiTableLine SelectedLine { get; set; }

	public void Bind(GameObject client, TableGuiElement tableGuiElement, bool selectable, bool sortable, bool showHeader, bool multipleSelection) {
		this.client = client;
		this.TableGuiElement = tableGuiElement;
	}

	public void Unbind() {
		this.client = null;
		this.TableGuiElement = null;
	}

	public void BeginShow() {
		this.AgeTransform.Visible = true;
	}

	public void BeginHide() {
		this.AgeTransform.Visible = false;
	}

	/// <summary>A shown table begins with no line selected.</summary>
	public void EndHide() {
		this.SelectedLine = null;
	}

	/// <summary>No table of this code sorts or filters its data: the comparer and the filter are not used.</summary>
	public void Refresh(List<object> data, IComparer<object> comparer, Predicate<object> filter) {
		this.LinesTable.ReserveChildren(data.Count, this.LinePrefab, "Line");
		this.LinesTable.RefreshChildrenIList(data, (line, item, index) => line.GetComponent<GuiTableLine>().Bind(this, item));
		this.LinesTable.ArrangeChildren();
	}

	internal void Select(GuiTableLine line) {
		this.SelectedLine = line;
		this.client.SendMessage("OnLineSelection", line);
	}
}
