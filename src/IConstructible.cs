using Amplitude;

/// <summary>
/// Something that can be built, looked up by its name.
/// </summary>
public interface IConstructible {
	StaticString Name { get; }
}
