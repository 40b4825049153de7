using Amplitude.Unity.Framework;

/// <summary>
/// A constructible from the constructible element datatable.
/// </summary>
public class ConstructibleElement : DatatableElement, IConstructible {
}
