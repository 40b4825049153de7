/*
 * Keeps an alliance's members in a list in join order and tells listeners of each change.
 * AddEmpire wraps the empire in a new AllianceEmpire, and RemoveEmpire finds the first wrapper
 * whose Empire matches. Both go through ChangeEmpires, which edits the list and then raises
 * OnEmpireCollectionChange. Rename sets the name and raises OnRename. Enumeration, EmpireCount and
 * AllianceEmpiresGuids all read the same list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

/// <summary>
/// An alliance of empires, by its id: its name, which its members may change, and its members,
/// which join and leave it.
/// </summary>
public class Alliance : IEnumerable<AllianceEmpire> {
	private readonly List<AllianceEmpire> allianceEmpires = new List<AllianceEmpire>();

	public Alliance(GameEntityGUID guid, string name) {
		this.GUID = guid;
		this.LocalizedName = name;
	}

	public event CollectionChangeEventHandler OnEmpireCollectionChange;

	public event EventHandler OnRename;

	public GameEntityGUID GUID { get; private set; }

	public string LocalizedName { get; private set; }

	public int EmpireCount {
		get { return this.allianceEmpires.Count; }
	}

	/// <summary>The ids of its empires, in the order that they joined it.</summary>
	public GameEntityGUID[] AllianceEmpiresGuids {
		get { return this.allianceEmpires.Select(allianceEmpire => allianceEmpire.Empire.GUID).ToArray(); }
	}

	public IEnumerator<AllianceEmpire> AllianceEmpires {
		get { return this.allianceEmpires.GetEnumerator(); }
	}

	public void Rename(string name) {
		this.LocalizedName = name;
		if (this.OnRename != null) {
			this.OnRename(this, EventArgs.Empty);
		}
	}

	public void AddEmpire(Empire empire) {
		// Nothing checks for duplicates, so adding the same empire twice gives two members with
		// two wrappers.
		this.ChangeEmpires(CollectionChangeAction.Add, new AllianceEmpire(empire));
	}

	public void RemoveEmpire(Empire empire) {
		this.ChangeEmpires(CollectionChangeAction.Remove, this.allianceEmpires.Find(allianceEmpire => allianceEmpire.Empire == empire));
	}

	public IEnumerator<AllianceEmpire> GetEnumerator() {
		return this.allianceEmpires.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return this.GetEnumerator();
	}

	/// <summary>
	/// The event is raised after the list changes, so handlers already see the updated membership.
	/// </summary>
	private void ChangeEmpires(CollectionChangeAction action, AllianceEmpire allianceEmpire) {
		if (action == CollectionChangeAction.Add) {
			this.allianceEmpires.Add(allianceEmpire);
		} else {
			this.allianceEmpires.Remove(allianceEmpire);
		}
		if (this.OnEmpireCollectionChange != null) {
			this.OnEmpireCollectionChange(this, new CollectionChangeEventArgs(action, allianceEmpire));
		}
	}
}
