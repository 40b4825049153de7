/*
 * Checks Snapshot's write modes and child lookup by name, and that an EndGameSnapshot built on a
 * snapshot keeps its values.
 */
using Xunit;

public class SnapshotTests {
	[Fact]
	public void WritesReadBackByModeAndChildrenAreFoundByName() {
		Snapshot root = new Snapshot("Root");
		root.Write("Money", 3f);
		// Accumulate adds to the stored value (3 + 2 = 5), while the default mode on Science
		// overwrites 3 with 2.
		root.Write("Money", 2f, Snapshot.WriteMode.Accumulate);
		root.Write("Science", 3f);
		root.Write("Science", 2f);
		float value;
		Assert.True(root.TryRead("Money", out value));
		Assert.Equal(5f, value);
		Assert.True(root.TryRead("Science", out value));
		Assert.Equal(2f, value);
		Assert.False(root.TryRead("Influence", out value));

		Assert.Null(root.Snapshots);
		Snapshot turn = root.TakeSnapshot("Turn #1");
		Assert.Same(turn, root.TakeSnapshot("Turn #1"));
		Snapshot found;
		Assert.True(root.TryGetSnapshot("Turn #1", out found));
		Assert.Same(turn, found);
		Assert.False(root.TryGetSnapshot("Turn #2", out found));

		EndGameSnapshot endGame = new EndGameSnapshot(root);
		// This write leaves Money at the 5 held by the root snapshot.
		endGame.Write("Money", 100f);
		Assert.True(endGame.TryRead("Money", out value));
		Assert.Equal(5f, value);
	}
}
