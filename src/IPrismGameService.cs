/// <summary>
/// The game's analytics: what the player did, told to the maker. There is no implementation: the
/// windows null-check it.
/// </summary>
public interface IPrismGameService {
	void Notify(PrismDataType dataType, object context, object value);
}
