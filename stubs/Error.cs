// Stand-in for the framework's error codes, which a manager keeps as its last error.
public enum Error {
	None = 0,
}
