using Amplitude.Unity.Framework;

/// <summary>
/// An action by which an empire holds a rebellion back, from its datatable.
/// </summary>
public class RebellionSuppressionAction : DatatableElement {
}
