/// <summary>
/// The category of a ship module, which a slot may restrict.
/// </summary>
public enum ModuleCategory {
	Weapon,
	Squadron,
	Destruction,
	Defense,
}
