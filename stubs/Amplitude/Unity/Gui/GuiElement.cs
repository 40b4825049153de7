// Stand-in for the GUI framework's GuiElement: what the GUI shows of a thing of the game, by its
// name, from the GUI element datatable: a title and a description (localization keys, or texts).
using System.Xml.Serialization;
using Amplitude.Unity.Framework;

namespace Amplitude.Unity.Gui {
	public class GuiElement : DatatableElement {
		[XmlAttribute("Title")]
		public string Title { get; set; }

		[XmlAttribute("Description")]
		public string Description { get; set; }
	}
}
