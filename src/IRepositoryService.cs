/// <summary>
/// A repository of the game's objects, to which they are registered and from which they are
/// unregistered.
/// </summary>
public interface IRepositoryService<T> {
	void Register(T instance);

	void Unregister(T instance);
}
