using System.Collections.Generic;
using System.Linq;
using Amplitude.Unity.Gui;

/// <summary>
/// The panel of the actions on selected ships; the retrofit button refits ships whose modules are no
/// longer those of their designs.
/// </summary>
public class ShipsManagementPanel : GuiPanel {
	public static void RefreshRetrofitButton(AgeControlButton retrofitButton, IList<Ship> ships) {
		retrofitButton.Enable = ships.Any(ship => !ship.Sections.SelectMany(section => section.Modules).Select(module => module.SimulationObject.Name).SequenceEqual(ship.ShipDesign.ModuleNames));
	}
}
