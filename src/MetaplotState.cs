/// <summary>
/// How far an empire has gone along the metaplot quest line.
/// </summary>
public enum MetaplotState {
	None,
	InProgress,
	Completed,
}
