using System.Linq;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// The window in which the player deals with a minor faction: its name, and a button for each
/// minor diplomacy action, which tells the window when it must refresh, or when its action has
/// started; a hint activated closes it.
/// </summary>
public class MinorFactionDiplomacyModalWindow : GuiModalWindow {
	public AgePrimitiveLabel TitleLabel;
	public AgeTransform ActionsTable;
	public Transform ActionButtonPrefab;

	public void Bind(MinorEmpire minorEmpire) {
		this.TitleLabel.Text = minorEmpire.LocalizedName;
		EmpireDiplomaticActionDefinition[] definitions = Databases.GetDatabase<EntityActionDefinition>().OfType<EmpireDiplomaticActionDefinition>().ToArray();
		this.ActionsTable.ReserveChildren(definitions.Length, this.ActionButtonPrefab, "Action");
		this.ActionsTable.RefreshChildrenArray(definitions, (item, definition, index) => {
			EmpireActionButtonMinorDiplomacy button = item.GetComponent<EmpireActionButtonMinorDiplomacy>();
			button.Load(definition);
			button.Bind(minorEmpire, Gui.PlayerEmpire, this.gameObject);
		});
		this.Dirty = true;
	}

	protected override void Refresh() {
		foreach (EmpireActionButtonMinorDiplomacy button in this.ActionsTable.GetChildren<EmpireActionButtonMinorDiplomacy>(true)) {
			button.RefreshContent();
		}
	}

	private void OnActionRefresh(EmpireActionButtonMinorDiplomacy button) {
		this.Dirty = true;
	}

	private void OnEntityActionStartedCb(EmpireActionButtonMinorDiplomacy button) {
		this.Dirty = true;
	}

	private void OnCloseCb() {
		Gui.GuiService.HideWindow(this, false);
	}
}
