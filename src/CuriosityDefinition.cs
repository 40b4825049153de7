using Amplitude;
using Amplitude.Unity.Framework;

/// <summary>
/// A kind of curiosity, from the curiosity datatable, with the type under which it is displayed.
/// </summary>
public class CuriosityDefinition : DatatableElement {
	public StaticString DisplayedType { get; set; }
}
