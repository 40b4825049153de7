using System.Xml.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// What a quest gives, from the droplist datatable: the resources that it drops to an empire.
/// </summary>
public class Droplist : DatatableElement {
	[XmlElement("DroppableResource")]
	public DroppableResource[] Droppables { get; set; }
}
